using StaRTS.Main.Controllers;
using StaRTS.Main.Models.Commands.Tournament;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Main.Utils;
using StaRTS.Main.Views.UX.Elements;
using StaRTS.Utils.Core;

namespace StaRTS.Main.Views.UX.Screens
{
	/// <summary>
	/// A tournament's prize tiers, narrowest first, and the tier the player's rank is in.
	/// </summary>
	public class TournamentTiersScreen : ClosableScreen
	{
		private const string TIER_ITEM = "TierItem";

		private TournamentVO tournament;

		private TournamentRank rank;

		public TournamentTiersScreen(TournamentVO tournament, TournamentRank rank) : base("gui_tournament_tiers")
		{
			this.tournament = tournament;
			this.rank = rank;
		}

		protected override void OnScreenLoaded()
		{
			this.InitButtons();
			base.GetElement<UXLabel>("LabelTitle").Text = LangUtils.GetTournamentTitle(this.tournament);
			UXGrid grid = base.GetElement<UXGrid>("GridTiers");
			grid.SetTemplateItem(TIER_ITEM);
			foreach (TournamentTierVO tier in Service.Get<IDataController>().GetAll<TournamentTierVO>())
			{
				grid.AddItem(grid.CloneTemplateItem(tier.Uid), tier.Percentage);
				grid.GetSubElement<UXLabel>(tier.Uid, "LabelTierName").Text = this.lang.Get(tier.RankName);
				grid.GetSubElement<UXSprite>(tier.Uid, "SpriteTierIcon").SpriteName = Service.Get<TournamentController>().GetTierIconName(tier);
				if (tier.Uid == this.rank.TierUid)
				{
					base.GetElement<UXLabel>("LabelPlayerTier").Text = this.lang.Get("TOURNAMENT_TIER_PERCENTILE", new object[] { this.lang.Get(tier.RankName), this.rank.Percentile });
				}
			}
			grid.RepositionItems();
		}
	}
}
