using StaRTS.Utils.MetaData;

namespace StaRTS.Main.Models.ValueObjects
{
	/// <summary>
	/// A timed campaign event (spec ops) with the story chain that introduces it.
	/// </summary>
	public class CampaignVO : TimedEventVO
	{
		public string IntroStory
		{
			get;
			set;
		}

		public override void ReadRow(Row row)
		{
			base.ReadRow(row);
			this.IntroStory = row.TryGetString("introStory");
		}
	}
}
