using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Main.Models.Player;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Cheats
{
	// Token: 0x02000909 RID: 2313
	public class AddArmyCommand : GameCommand<AddArmyRequest, DefaultResponse>
	{
		// Token: 0x060040A6 RID: 16550 RVA: 0x001CABDD File Offset: 0x001C8FDD
		private AddArmyCommand(string action, AddArmyRequest request) : base(action, request, new DefaultResponse())
		{
		}

		// Token: 0x060040A7 RID: 16551 RVA: 0x001CABED File Offset: 0x001C8FED
		public static AddArmyCommand AddSpecialAttacks(string uid, int amount)
		{
			// Both actions use the same request, so a special-attack uid is sent under the
			// "troopUid" key. The private constructor forces use of these factories.
			return new AddArmyCommand("cheats.addSpecialAttacks", new AddArmyRequest(uid, amount));
		}

		// Token: 0x060040A8 RID: 16552 RVA: 0x001CABFC File Offset: 0x001C8FFC
		public static AddArmyCommand AddTroops(string uid, int amount)
		{
			return new AddArmyCommand("cheats.addTroops", new AddArmyRequest(uid, amount));
		}

		// Token: 0x04002BD0 RID: 11216
		public const string SPECIAL_ATTACK_ACTION = "cheats.addSpecialAttacks";

		// Token: 0x04002BD1 RID: 11217
		public const string TROOP_ACTION = "cheats.addTroops";
	}
}
