using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Player;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Cheats
{
	// Token: 0x02000912 RID: 2322
	public class SetBuildingLevelRequest : PlayerIdRequest
	{
		// Token: 0x060040B4 RID: 16564 RVA: 0x001CADD7 File Offset: 0x001C91D7
		public SetBuildingLevelRequest(string type, int level)
		{
			this.buildingType = type;
			this.level = level;
			// PlayerId is captured at construction from CurrentPlayer.
			PlayerId = Service.Get<CurrentPlayer>().PlayerId;
		}

		// Token: 0x060040B5 RID: 16565 RVA: 0x001CADF8 File Offset: 0x001C91F8
		public override string ToJson()
		{
			// Sends playerId, buildingType and level; the type string goes out as given.
			Serializer serializer = Serializer.Start();
			serializer.AddString("playerId", base.PlayerId);
			serializer.AddString("buildingType", this.buildingType);
			serializer.Add<int>("level", this.level);
			return serializer.End().ToString();
		}

		// Token: 0x04002BDD RID: 11229
		private string buildingType;

		// Token: 0x04002BDE RID: 11230
		private int level;
	}
}
