namespace StaRTS.Main.Models
{
	/// <summary>
	/// What the player did on a screen (Action) and what it concerned (Message), sent with a UI
	/// event for its observers to record.
	/// </summary>
	public class ActionMessageBIData
	{
		public ActionMessageBIData(string action, string message)
		{
			this.Action = action;
			this.Message = message;
		}

		public string Action { get; private set; }

		public string Message { get; private set; }
	}
}
