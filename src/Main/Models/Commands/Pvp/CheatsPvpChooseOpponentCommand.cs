/*
 * Cheat command that chooses a PvP opponent from a PvpRevengeRequest and reads the reply into a
 * PvpTarget.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Controllers;
using StaRTS.Utils.Core;

namespace StaRTS.Main.Models.Commands.Pvp
{
	public class CheatsPvpChooseOpponentCommand : GameCommand<PvpRevengeRequest, PvpTarget>
	{
		public CheatsPvpChooseOpponentCommand(PvpRevengeRequest request) : base("cheats.pvp.chooseOpponent", request, new PvpTarget())
		{
		}

		/// <summary>
		/// After the base handling, the failure status goes to the PvpManager's revenge failure
		/// handler and the completion action is skipped.
		/// </summary>
		public override OnCompleteAction OnFailure(uint status, object data)
		{
			base.OnFailure(status, data);
			Service.Get<PvpManager>().OnPvpRevengeFailure(status);
			return OnCompleteAction.Skip;
		}

		public const string ACTION = "cheats.pvp.chooseOpponent";
	}
}
