namespace StaRTS.Main.Models.ValueObjects
{
	/// <summary>
	/// A campaign mission, with the language keys of its goal and of its failure message.
	/// </summary>
	public class CampaignMissionVO
	{
		public string GoalString
		{
			get;
			set;
		}

		public string FailureString
		{
			get;
			set;
		}
	}
}
