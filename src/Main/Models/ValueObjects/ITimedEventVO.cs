namespace StaRTS.Main.Models.ValueObjects
{
	/// <summary>
	/// An event that runs for a time: a campaign or a tournament. Start, End and StoreEnd are
	/// server times in seconds; Title is a language key.
	/// </summary>
	public interface ITimedEventVO
	{
		string Uid
		{
			get;
		}

		string Title
		{
			get;
		}

		int Start
		{
			get;
		}

		int End
		{
			get;
		}

		int StoreEnd
		{
			get;
		}
	}
}
