namespace StaRTS.Main.Models.ValueObjects
{
	/// <summary>
	/// One level of something the player upgrades: the levels of one thing share an upgrade group.
	/// </summary>
	public interface IUpgradeableVO : IValueObject
	{
		string UpgradeGroup
		{
			get;
		}

		int Lvl
		{
			get;
		}
	}
}
