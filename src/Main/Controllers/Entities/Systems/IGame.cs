namespace StaRTS.Main.Controllers.Entities.Systems
{
	/// <summary>
	/// The game that simulation systems are added to.
	/// </summary>
	public interface IGame
	{
	}
}
