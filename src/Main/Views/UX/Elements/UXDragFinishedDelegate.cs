/*
 * Callback type taking the AbstractUXList involved and returning no value.
 */
namespace StaRTS.Main.Views.UX.Elements
{
	public delegate void UXDragFinishedDelegate(AbstractUXList list);
}
