/*
 * Factory for cheat commands that set a currency amount or campaign points, each expecting a
 * RefreshPlayerCurrenciesResponse. The constructor is private, so every instance comes from one of
 * the two factory methods.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Commands.Player;
using StaRTS.Utils.Core;
using StaRTS.Utils.Diagnostics;

namespace StaRTS.Main.Models.Commands.Cheats
{
	public class SetCurrencyCommand : GameCommand<SetCurrencyRequest, RefreshPlayerCurrenciesResponse>
	{
		private SetCurrencyCommand(string action, SetCurrencyRequest request) : base(action, request, new RefreshPlayerCurrenciesResponse())
		{
		}

		/// <summary>
		/// Campaign points reuse SetCurrencyRequest. Its campaign uid adds a campaignUid field next
		/// to the amount.
		/// </summary>
		public static SetCurrencyCommand CreateSetCampaignPointsCommand(string campaignUid, int amount)
		{
			SetCurrencyRequest request = new SetCurrencyRequest(amount, campaignUid);
			return new SetCurrencyCommand("cheats.setCampaignPoints", request);
		}

		public static SetCurrencyCommand CreateSetCurrencyCommand(CurrencyType type, int amount)
		{
			SetCurrencyRequest request = new SetCurrencyRequest(amount);
			// Each supported currency maps to its own action name, and all of them share the same
			// amount-only request.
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
			// Any other currency type is logged as an error and returns null, so callers have to
			// check the result before using it.
			default:
				Service.Get<Logger>().ErrorFormat("No cheat command to set {0}!", type);
				return null;
			}
		}

		private const string ACTION_CREDITS = "cheats.setMyCredits";

		private const string ACTION_MATERIALS = "cheats.setMyMaterials";

		private const string ACTION_CONTRABAND = "cheats.setMyContraband";

		private const string ACTION_CRYSTALS = "cheats.setMyCrystals";

		private const string ACTION_CAMPAIGN_POINTS = "cheats.setCampaignPoints";
	}
}
