using StaRTS.Externals.Manimal.TransferObjects.Request;

namespace StaRTS.Main.Models.Commands.Tournament
{
	/// <summary>
	/// Asks the server for the player's rank in a tournament.
	/// </summary>
	public class TournamentRankCommand : GameCommand<TournamentRankRequest, TournamentRank>
	{
		public const string ACTION = "player.tournament.getRank";

		public TournamentRankCommand(TournamentRankRequest request) : base(ACTION, request, new TournamentRank())
		{
		}
	}
}
