/*
 * Squad troop donation command, sent to the server under the action "guild.troops.donate" with a
 * TroopDonateRequest and read back as a DefaultResponse; success needs no further client work.
 */
using StaRTS.Externals.Manimal;
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Main.Models.Commands.Squad.Requests;
using StaRTS.Main.Models.Player;
using StaRTS.Utils.Core;
namespace StaRTS.Main.Models.Commands.Squad
{
	public class SquadTroopDonateCommand : GameActionCommand<TroopDonateRequest, DefaultResponse>
	{
		public const string ACTION = "guild.troops.donate";
		public SquadTroopDonateCommand(TroopDonateRequest request) : base("guild.troops.donate", request, new DefaultResponse())
		{
		}
		public override void OnSuccess()
		{
		}
		public override OnCompleteAction OnFailure(uint status)
		{
			// The base failure handling runs first, then Ok is returned whatever the status code
			// is.
			base.OnFailure(status);
			return OnCompleteAction.Ok;
		}
	}
}
