/*
 * Turns one parsed reply entry into this object, reading request id and status as unsigned numbers
 * and keeping the result exactly as the parser gave it.
 */
using StaRTS.Utils.Json;
using System;
using System.Collections.Generic;

namespace StaRTS.Externals.Manimal.TransferObjects.Response
{
	/// <summary>
	/// One entry of a server reply: {"requestId":n,"status":n,"result":...}. Status 0 is success.
	/// </summary>
	public class Data : AbstractResponse
	{
		public uint RequestId { get; private set; }

		public uint Status { get; private set; }

		public object Result { get; private set; }

		public override ISerializable FromObject(object obj)
		{
			Dictionary<string, object> dictionary = (Dictionary<string, object>)obj;
			// requestId and status are required: the dictionary indexer throws
			// KeyNotFoundException when either is absent.
			this.RequestId = Convert.ToUInt32(dictionary["requestId"]);
			this.Status = Convert.ToUInt32(dictionary["status"]);
			object result;
			// result is optional; when the key is missing TryGetValue leaves null, so Result
			// becomes null.
			dictionary.TryGetValue("result", out result);
			this.Result = result;
			return this;
		}
	}
}
