namespace StaRTS.Main.Models
{
	/// <summary>
	/// The kind of a reward's first item; Invalid before it is known.
	/// </summary>
	public enum RewardType
	{
		Invalid,
		Troop,
		Hero,
		Currency
	}
}
