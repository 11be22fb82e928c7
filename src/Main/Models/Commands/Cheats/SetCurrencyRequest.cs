using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Player;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Cheats
{
	// Token: 0x02000914 RID: 2324
	public class SetCurrencyRequest : PlayerIdRequest
	{
		// Token: 0x060040B9 RID: 16569 RVA: 0x001CAEF3 File Offset: 0x001C92F3
		public SetCurrencyRequest(int amount)
		{
			base.PlayerId = Service.Get<CurrentPlayer>().PlayerId;
			this.amount = amount;
			// A null CampaignUid keeps the "campaignUid" key out of the JSON.
			this.CampaignUid = null;
		}

		// Token: 0x060040BA RID: 16570 RVA: 0x001CAF13 File Offset: 0x001C9313
		public SetCurrencyRequest(int amount, string CampaignUid)
		{
			base.PlayerId = Service.Get<CurrentPlayer>().PlayerId;
			this.amount = amount;
			this.CampaignUid = CampaignUid;
		}

		// Token: 0x060040BB RID: 16571 RVA: 0x001CAF30 File Offset: 0x001C9330
		public override string ToJson()
		{
			Serializer serializer = Serializer.Start();
			serializer.AddString("playerId", base.PlayerId);
			serializer.Add<int>("amount", this.amount);
			// Only null omits the key; an empty string would still be sent.
			if (this.CampaignUid != null)
			{
				serializer.AddString("campaignUid", this.CampaignUid);
			}
			return serializer.End().ToString();
		}

		// Token: 0x04002BE6 RID: 11238
		private int amount;

		// Token: 0x04002BE7 RID: 11239
		private string CampaignUid;
	}
}
