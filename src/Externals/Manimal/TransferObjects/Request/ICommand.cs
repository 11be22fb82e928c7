using StaRTS.Externals.Manimal.TransferObjects.Response;

namespace StaRTS.Externals.Manimal.TransferObjects.Request
{
	/// <summary>
	/// One server action as ServerAPI sends it: its entry in a batch, and the handling of the
	/// reply entry that carries its request id.
	/// </summary>
	public interface ICommand
	{
		string Action { get; }

		uint Id { get; set; }

		string ToJson();

		OnCompleteAction OnComplete(Data data);
	}
}
