namespace StaRTS.Externals.Manimal.TransferObjects.Response
{
	/// <summary>
	/// The response of an action whose result the client does not read.
	/// </summary>
	public class DefaultResponse : AbstractResponse
	{
	}
}
