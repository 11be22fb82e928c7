using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Controllers;
using StaRTS.Utils.Core;

namespace StaRTS.Main.Models.Commands.Pvp
{
	// Token: 0x02000F4A RID: 3914
	public class CheatsPvpChooseOpponentCommand : GameCommand<PvpRevengeRequest, PvpTarget>
	{
		// Token: 0x06006E31 RID: 28209 RVA: 0x00431F5E File Offset: 0x0043035E
		public CheatsPvpChooseOpponentCommand(PvpRevengeRequest request) : base("cheats.pvp.chooseOpponent", request, new PvpTarget())
		{
		}

		// Token: 0x06006E32 RID: 28210 RVA: 0x00431F71 File Offset: 0x00430371
		public override OnCompleteAction OnFailure(uint status, object data)
		{
			// Base failure handling runs first, then PvpManager gets the status. Skip is returned
			// whatever the base returned.
			base.OnFailure(status, data);
			Service.Get<PvpManager>().OnPvpRevengeFailure(status);
			return OnCompleteAction.Skip;
		}

		// Token: 0x04005E78 RID: 24184
		public const string ACTION = "cheats.pvp.chooseOpponent";
	}
}
