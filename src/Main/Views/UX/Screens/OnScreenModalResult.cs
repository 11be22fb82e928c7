namespace StaRTS.Main.Views.UX.Screens
{
	/// <summary>
	/// Called when a screen closes, with the result it closed with and the cookie set beside the
	/// callback.
	/// </summary>
	public delegate void OnScreenModalResult(object result, object cookie);
}
