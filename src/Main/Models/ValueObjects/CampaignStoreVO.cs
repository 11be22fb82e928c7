/*
 * Fills one store offer from its data row: the campaign or tournament it belongs to, its featured
 * slot, faction, point price and reward, each read by column name in ReadRow, so these property
 * values are set only once ReadRow has run.
 */
using StaRTS.Utils;
using StaRTS.Utils.MetaData;

namespace StaRTS.Main.Models.ValueObjects
{
	/// <summary>
	/// A reward offered for event points in a campaign's or tournament's store, in a featured slot.
	/// </summary>
	public class CampaignStoreVO : IValueObject
	{
		public string Uid
		{
			get;
			set;
		}

		public string CampaignUid
		{
			get;
			set;
		}

		public string TournamentUid
		{
			get;
			set;
		}

		public int FeatureSlot
		{
			get;
			set;
		}

		public FactionType Faction
		{
			get;
			set;
		}

		public int PointCost
		{
			get;
			set;
		}

		public string Reward
		{
			get;
			set;
		}

		public void ReadRow(Row row)
		{
			this.Uid = row.TryGetString("uid");
			this.CampaignUid = row.TryGetString("campaignUid");
			this.TournamentUid = row.TryGetString("tournamentUid");
			this.FeatureSlot = row.TryGetInt("featureSlot");
			// The faction column's text is turned into a FactionType by StringUtils.ParseEnum.
			this.Faction = StringUtils.ParseEnum<FactionType>(row.TryGetString("faction"));
			this.PointCost = row.TryGetInt("pointCost");
			this.Reward = row.TryGetString("reward");
		}
	}
}
