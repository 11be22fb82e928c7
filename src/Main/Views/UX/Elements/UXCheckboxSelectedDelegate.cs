namespace StaRTS.Main.Views.UX.Elements
{
	/// <summary>
	/// Called with the check box and its new state whenever the state changes.
	/// </summary>
	public delegate void UXCheckboxSelectedDelegate(UXCheckbox checkbox, bool selected);
}
