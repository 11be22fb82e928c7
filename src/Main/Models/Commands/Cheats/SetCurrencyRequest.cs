/*
 * Request holding an amount and an optional campaign uid, with the current player's ID read at
 * construction. The first constructor leaves the uid null.
 */
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Player;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Cheats
{
	public class SetCurrencyRequest : PlayerIdRequest
	{
		public SetCurrencyRequest(int amount)
		{
			base.PlayerId = Service.Get<CurrentPlayer>().PlayerId;
			this.amount = amount;
			this.CampaignUid = null;
		}

		public SetCurrencyRequest(int amount, string CampaignUid)
		{
			base.PlayerId = Service.Get<CurrentPlayer>().PlayerId;
			this.amount = amount;
			this.CampaignUid = CampaignUid;
		}

		public override string ToJson()
		{
			Serializer serializer = Serializer.Start();
			serializer.AddString("playerId", base.PlayerId);
			serializer.Add<int>("amount", this.amount);
			// A null campaign uid leaves the field out, so plain currency cheats send only
			// playerId and amount.
			if (this.CampaignUid != null)
			{
				serializer.AddString("campaignUid", this.CampaignUid);
			}
			return serializer.End().ToString();
		}

		private int amount;

		private string CampaignUid;
	}
}
