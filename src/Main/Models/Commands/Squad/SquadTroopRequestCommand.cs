/*
 * Command that posts a TroopSquadRequest under the action "guild.troops.request" and reads a
 * DefaultResponse, leaving sending and result handling to GameActionCommand.
 */
using StaRTS.Externals.Manimal;
using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Main.Models.Commands.Squad.Requests;
using StaRTS.Main.Models.Player;
using StaRTS.Utils.Core;
namespace StaRTS.Main.Models.Commands.Squad
{
	public class SquadTroopRequestCommand : GameActionCommand<TroopSquadRequest, DefaultResponse>
	{
		public const string ACTION = "guild.troops.request";
		public SquadTroopRequestCommand(TroopSquadRequest request) : base("guild.troops.request", request, new DefaultResponse())
		{
		}
	}
}
