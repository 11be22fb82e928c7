/*
 * Declares a callback that takes one object cookie and returns nothing.
 */
namespace StaRTS.Main.Views.Animation
{
	public delegate void TransitionVisualsLoadedDelegate(object cookie);
}
