using StaRTS.Main.Models.ValueObjects;
using StaRTS.Main.Utils;
using StaRTS.Main.Views.UX.Elements;

namespace StaRTS.Main.Views.UX.Screens
{
	/// <summary>
	/// The campaign screen: the featured timed event beside the PvP panel. Selecting a campaign
	/// leaves the selection for that campaign's panel.
	/// </summary>
	public class CampaignScreen : ClosableScreen
	{
		private const string SELECTION_PANEL = "SelectionPanel";

		private const string CAMPAIGN_PANEL = "CampaignPanel";

		private const string CAMPAIGN_PANEL_TITLE = "LabelSelectedCampaignTitle";

		private const string PVP_TEXTURE = "TexturePvp";

		private CampaignScreenFeaturedView featuredView;

		public CampaignScreen() : base("gui_campaign")
		{
			this.featuredView = new CampaignScreenFeaturedView(this);
		}

		public bool Visible
		{
			get
			{
				return this.root.activeSelf;
			}
			set
			{
				this.root.SetActive(value);
			}
		}

		/// <summary>
		/// The build has no first-time tutorial, so the view is shown with none in progress.
		/// </summary>
		protected override void OnScreenLoaded()
		{
			this.InitButtons();
			this.featuredView.OnScreenLoaded();
			this.featuredView.OnShow(false);
		}

		public void SelectCampaign(CampaignVO campaign)
		{
			this.featuredView.Hide();
			base.GetElement<UXElement>(SELECTION_PANEL).Visible = false;
			base.GetElement<UXElement>(CAMPAIGN_PANEL).Visible = true;
			base.GetElement<UXLabel>(CAMPAIGN_PANEL_TITLE).Text = LangUtils.GetCampaignTitle(campaign);
		}

		/// <summary>
		/// The PvP panel shows the texture; it is enabled only while enabled is true.
		/// </summary>
		public void UpdatePvpPanel(string textureName, bool enabled)
		{
			UXTexture texture = base.GetElement<UXTexture>(PVP_TEXTURE);
			texture.LoadTexture(textureName);
			texture.Enabled = enabled;
		}

		public override void OnDestroyElement()
		{
			this.featuredView.Destroy();
			base.OnDestroyElement();
		}
	}
}
