using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Main.Models.Player;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;

namespace StaRTS.Main.Models.Commands.Player
{
	/// <summary>
	/// The player's prefs as ServerPlayerPrefs holds them, and whether they replace those the
	/// server keeps or are merged into them.
	/// </summary>
	public class SetPrefsRequest : PlayerIdRequest
	{
		private readonly bool replace;

		public SetPrefsRequest(bool replace)
		{
			base.PlayerId = Service.Get<CurrentPlayer>().PlayerId;
			this.replace = replace;
		}

		public override string ToJson()
		{
			return Serializer.Start().AddString("playerId", base.PlayerId).Add<string>("prefs", Service.Get<ServerPlayerPrefs>().ToJson()).AddBool("replace", this.replace).End().ToString();
		}
	}
}
