using StaRTS.Utils.Json;

namespace StaRTS.Externals.Manimal.TransferObjects.Request
{
	/// <summary>
	/// The arguments of an action that names one player.
	/// </summary>
	public class PlayerIdRequest
	{
		public string PlayerId { get; set; }

		public virtual string ToJson()
		{
			return Serializer.Start().AddString("playerId", this.PlayerId).End().ToString();
		}
	}
}
