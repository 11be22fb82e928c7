namespace StaRTS.Main.Models.Player.Misc
{
	/// <summary>
	/// One side of a battle: the player's ratings before it and how the battle changed them.
	/// </summary>
	public class BattleParticipant
	{
		public string PlayerName
		{
			get;
			set;
		}

		public int AttackRating
		{
			get;
			set;
		}

		public int DefenseRating
		{
			get;
			set;
		}

		public int AttackRatingDelta
		{
			get;
			set;
		}

		public int DefenseRatingDelta
		{
			get;
			set;
		}

		public int TournamentRatingDelta
		{
			get;
			set;
		}
	}
}
