namespace StaRTS.Main.Views.UX.Elements
{
	/// <summary>
	/// Called with the button that was tapped.
	/// </summary>
	public delegate void UXButtonClickedDelegate(UXButton button);
}
