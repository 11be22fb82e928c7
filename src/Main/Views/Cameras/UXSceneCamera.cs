namespace StaRTS.Main.Views.Cameras
{
	/// <summary>
	/// A UX camera drawn at its own depth over the scene; each kind names and places itself in Init.
	/// </summary>
	public abstract class UXSceneCamera : UXCamera
	{
		public abstract override void Init(float offset);
	}
}
