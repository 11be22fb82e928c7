using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Commands.Player;
using StaRTS.Utils.Core;
using StaRTS.Utils.Diagnostics;

namespace StaRTS.Main.Models.Commands.Cheats
{
	// Token: 0x02000913 RID: 2323
	public class SetCurrencyCommand : GameCommand<SetCurrencyRequest, RefreshPlayerCurrenciesResponse>
	{
		// Token: 0x060040B6 RID: 16566 RVA: 0x001CAE4C File Offset: 0x001C924C
		private SetCurrencyCommand(string action, SetCurrencyRequest request) : base(action, request, new RefreshPlayerCurrenciesResponse())
		{
		}

		// Token: 0x060040B7 RID: 16567 RVA: 0x001CAE5C File Offset: 0x001C925C
		public static SetCurrencyCommand CreateSetCampaignPointsCommand(string campaignUid, int amount)
		{
			// Campaign points share the currency request and differ only in the added campaignUid
			// and the action name.
			SetCurrencyRequest request = new SetCurrencyRequest(amount, campaignUid);
			return new SetCurrencyCommand("cheats.setCampaignPoints", request);
		}

		// Token: 0x060040B8 RID: 16568 RVA: 0x001CAE78 File Offset: 0x001C9278
		public static SetCurrencyCommand CreateSetCurrencyCommand(CurrencyType type, int amount)
		{
			SetCurrencyRequest request = new SetCurrencyRequest(amount);
			// Only Credits, Materials, Contraband and Crystals map to an action. Any other type
			// logs an error and returns null, so callers must check for null.
			switch (type)
			{
			case CurrencyType.Credits:
				return new SetCurrencyCommand("cheats.setMyCredits", request);
			case CurrencyType.Materials:
				return new SetCurrencyCommand("cheats.setMyMaterials", request);
			case CurrencyType.Contraband:
				return new SetCurrencyCommand("cheats.setMyContraband", request);
			case CurrencyType.Crystals:
				return new SetCurrencyCommand("cheats.setMyCrystals", request);
			default:
				Service.Get<Logger>().ErrorFormat("No cheat command to set {0}!", new object[]
				{
					type
				});
				return null;
			}
		}

		// Token: 0x04002BDF RID: 11231
		private const string ACTION_CREDITS = "cheats.setMyCredits";

		// Token: 0x04002BE0 RID: 11232
		private const string ACTION_MATERIALS = "cheats.setMyMaterials";

		// Token: 0x04002BE1 RID: 11233
		private const string ACTION_CONTRABAND = "cheats.setMyContraband";

		// Token: 0x04002BE2 RID: 11234
		private const string ACTION_CRYSTALS = "cheats.setMyCrystals";

		// Token: 0x04002BE3 RID: 11235
		private const string ACTION_CAMPAIGN_POINTS = "cheats.setCampaignPoints";
	}
}
