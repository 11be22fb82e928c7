using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Player;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Cheats
{
	// Token: 0x02000916 RID: 2326
	public class SetDeployableLevelRequest : PlayerIdRequest
	{
		// Token: 0x060040BD RID: 16573 RVA: 0x001CAFA0 File Offset: 0x001C93A0
		public SetDeployableLevelRequest(string unitTypeId, int level)
		{
			this.unitTypeId = unitTypeId;
			this.level = level;
			// PlayerId is captured at construction from CurrentPlayer.
			PlayerId = Service.Get<CurrentPlayer>().PlayerId;
		}

		// Token: 0x060040BE RID: 16574 RVA: 0x001CAFC4 File Offset: 0x001C93C4
		public override string ToJson()
		{
			// Sends playerId, unitTypeId and level in this order; the ids go out as given.
			Serializer serializer = Serializer.Start();
			serializer.AddString("playerId", base.PlayerId);
			serializer.AddString("unitTypeId", this.unitTypeId);
			serializer.Add<int>("level", this.level);
			return serializer.End().ToString();
		}

		// Token: 0x04002BE9 RID: 11241
		private string unitTypeId;

		// Token: 0x04002BEA RID: 11242
		private int level;
	}
}
