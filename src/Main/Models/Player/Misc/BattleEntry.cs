namespace StaRTS.Main.Models.Player.Misc
{
	/// <summary>
	/// A fought battle: who attacked whom, when, and in which tournament, if any.
	/// </summary>
	public class BattleEntry
	{
		/// <summary>
		/// The server's id of the battle's record, as a shared replay names it.
		/// </summary>
		public string RecordID
		{
			get;
			set;
		}

		public string AttackerID
		{
			get;
			set;
		}

		public string DefenderID
		{
			get;
			set;
		}

		public BattleParticipant Attacker
		{
			get;
			set;
		}

		public BattleParticipant Defender
		{
			get;
			set;
		}

		public uint StartServerTime
		{
			get;
			set;
		}

		/// <summary>
		/// Server time at which the tournament the battle counted in ends; 0 when it counted in none.
		/// </summary>
		public uint TournamentEndServerTime
		{
			get;
			set;
		}
	}
}
