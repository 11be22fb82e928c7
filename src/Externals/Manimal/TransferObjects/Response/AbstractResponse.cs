using StaRTS.Utils.Json;

namespace StaRTS.Externals.Manimal.TransferObjects.Response
{
	/// <summary>
	/// What a command's reply is read into. A response reads what it needs of the result in
	/// FromObject; one that needs nothing keeps nothing, and writes back as an empty object.
	/// </summary>
	public abstract class AbstractResponse : ISerializable
	{
		public virtual ISerializable FromObject(object obj)
		{
			return this;
		}

		public virtual string ToJson()
		{
			return Serializer.Start().End().ToString();
		}
	}
}
