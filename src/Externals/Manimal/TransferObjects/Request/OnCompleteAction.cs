namespace StaRTS.Externals.Manimal.TransferObjects.Request
{
	/// <summary>
	/// What a command's reply handling tells ServerAPI: Ok lets ServerAPI report a failure,
	/// Skip means the command dealt with it.
	/// </summary>
	public enum OnCompleteAction
	{
		Ok,
		Skip
	}
}
