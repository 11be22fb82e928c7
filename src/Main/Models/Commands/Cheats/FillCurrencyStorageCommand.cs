/*
 * Cheat command whose request carries only a player ID and whose response is read as refreshed
 * player currencies.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Commands.Player;

namespace StaRTS.Main.Models.Commands.Cheats
{
	public class FillCurrencyStorageCommand : GameCommand<PlayerIdRequest, RefreshPlayerCurrenciesResponse>
	{
		public FillCurrencyStorageCommand(PlayerIdRequest request) : base("cheats.fillCurrencyStorage", request, new RefreshPlayerCurrenciesResponse())
		{
		}

		public const string ACTION = "cheats.fillCurrencyStorage";
	}
}
