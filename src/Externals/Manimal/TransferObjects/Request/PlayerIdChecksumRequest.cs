using StaRTS.Main.Models.Player;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;

namespace StaRTS.Externals.Manimal.TransferObjects.Request
{
	/// <summary>
	/// Arguments of an action that changes the player: the current player's id and a checksum
	/// of the inventory as the client has it, so the server can tell when the two differ.
	/// </summary>
	public class PlayerIdChecksumRequest : PlayerIdRequest
	{
		public PlayerIdChecksumRequest()
		{
			base.PlayerId = Service.Get<CurrentPlayer>().PlayerId;
		}

		/// <summary>
		/// A started serializer with playerId and cs written; the caller adds its keys and ends it.
		/// </summary>
		protected Serializer GetStartedSerializer()
		{
			return Serializer.Start().AddString("playerId", base.PlayerId).Add<int>("cs", Service.Get<CurrentPlayer>().Inventory.Checksum());
		}
	}
}
