namespace StaRTS.Main.Models
{
	/// <summary>
	/// The values of SquadEntity.InviteType: an open squad is joined at once, the others take a
	/// request the leaders accept.
	/// </summary>
	public static class SquadInviteType
	{
		public const int Request = 0;

		public const int Open = 1;
	}
}
