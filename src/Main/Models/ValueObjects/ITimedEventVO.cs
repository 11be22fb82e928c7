namespace StaRTS.Main.Models.ValueObjects
{
	/// <summary>
	/// An event that runs for a time: a campaign or a tournament.
	/// </summary>
	public interface ITimedEventVO
	{
		string Uid
		{
			get;
		}
	}
}
