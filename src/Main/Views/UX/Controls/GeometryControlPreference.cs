/*
 * Three animation preferences; NoAnimation is zero and so the default value.
 */
namespace StaRTS.Main.Views.UX.Controls
{
	public enum GeometryControlPreference
	{
		NoAnimation,
		AnimationPreferred,
		AnimationAlways
	}
}
