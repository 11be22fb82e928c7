/*
 * Fills the store when the layout loads. It sets the title and the player's points for this event,
 * then walks every CampaignStoreVO and keeps those tied to the event, as campaign or as
 * tournament, that also match the player's faction. Each kept entry becomes a clone of the
 * template item named by its uid, with its cost label and reward icon set. The grid is laid out
 * once at the end.
 */
using StaRTS.Main.Controllers;
using StaRTS.Main.Models;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Main.Utils;
using StaRTS.Main.Views.UX.Elements;
using StaRTS.Utils;
using StaRTS.Utils.Core;

namespace StaRTS.Main.Views.UX.Screens
{
	/// <summary>
	/// A timed event's store: its title, the player's points in it and, for the player's faction,
	/// each reward it offers with its cost in points.
	/// </summary>
	public class CampaignStoreScreen : ClosableScreen
	{
		private const string STORE_ITEM = "StoreItem";

		private const string STORE_ITEM_COST = "LabelStoreItemCost";

		private const string STORE_ITEM_ICON = "SpriteStoreItemImage";

		private ITimedEventVO timedEvent;

		public CampaignStoreScreen(ITimedEventVO timedEvent) : base("gui_campaign_store")
		{
			this.timedEvent = timedEvent;
		}

		protected override void OnScreenLoaded()
		{
			this.InitButtons();
			base.GetElement<UXLabel>("LabelTitle").Text = this.lang.Get(this.timedEvent.Title);
			base.GetElement<UXLabel>("LabelPoints").Text = this.lang.Get("CAMPAIGN_POINTS", new object[] { TimedEventUtils.GetPoints(this.timedEvent.Uid) });
			UXGrid grid = base.GetElement<UXGrid>("GridStore");
			grid.SetTemplateItem(STORE_ITEM);
			FactionType faction = Service.Get<CurrentPlayer>().Faction;
			foreach (CampaignStoreVO vo in Service.Get<IDataController>().GetAll<CampaignStoreVO>())
			{
				// An entry matches when either of its uids equals the event's, so the same check
				// serves campaigns and tournaments.
				if ((vo.CampaignUid == this.timedEvent.Uid || vo.TournamentUid == this.timedEvent.Uid) && vo.Faction == faction)
				{
					grid.AddItem(grid.CloneTemplateItem(vo.Uid), vo.PointCost);
					grid.GetSubElement<UXLabel>(vo.Uid, STORE_ITEM_COST).Text = this.lang.Get("CAMPAIGN_POINTS", new object[] { vo.PointCost });
					RewardType type = RewardType.Invalid;
					string assetName;
					IGeometryVO geometry;
					// type starts as Invalid and is passed by ref, but only assetName and geometry
					// are used here, to set the icon.
					Service.Get<RewardManager>().GetFirstRewardAssetName(vo.Reward, ref type, out assetName, out geometry);
					RewardUtils.SetRewardIcon(grid.GetSubElement<UXSprite>(vo.Uid, STORE_ITEM_ICON), assetName, geometry);
				}
			}
			// Runs once, after all items are added, rather than once per item.
			grid.RepositionItems();
		}
	}
}
