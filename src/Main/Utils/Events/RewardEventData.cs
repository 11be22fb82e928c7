/*
 * Event data naming a building uid, with credit, material and crystal amounts that stay zero until
 * set after construction.
 */
namespace StaRTS.Main.Utils.Events
{
	public class RewardEventData
	{

		public int Credits
		{
			get;
			set;
		}

		public int Materials
		{
			get;
			set;
		}

		public int Crystals
		{
			get;
			set;
		}

		public string BuildingUid
		{
			get;
			set;
		}

		public RewardEventData(string uid)
		{
			this.Credits = 0;
			this.Materials = 0;
			this.Crystals = 0;
			this.BuildingUid = uid;
		}
	}
}
