namespace StaRTS.Main.Models
{
	/// <summary>
	/// Where a timed event stands: Upcoming before its start, Live until its end, Closing while its
	/// store stays open after the end, Hidden once the store has closed; Invalid when there is no
	/// event.
	/// </summary>
	public enum TimedEventState
	{
		Invalid,
		Hidden,
		Upcoming,
		Live,
		Closing
	}
}
