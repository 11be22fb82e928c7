namespace StaRTS.Main.Controllers.Entities.Systems
{
	/// <summary>
	/// A simulation system: added to the game once, then updated each simulation step with the
	/// milliseconds that step covers.
	/// </summary>
	public abstract class SimSystemBase
	{
		public abstract void AddToGame(IGame game);

		public abstract void RemoveFromGame(IGame game);

		protected abstract void Update(uint dt);

		internal void Step(uint dt)
		{
			this.Update(dt);
		}
	}
}
