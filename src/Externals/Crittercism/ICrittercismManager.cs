using System;
using System.Collections.Generic;

namespace StaRTS.Externals.Crittercism
{
	/// <summary>
	/// Reports handled exceptions to the crash-report service, with the user and metadata set.
	/// </summary>
	public interface ICrittercismManager
	{
		void Init();

		void SetUserID(string userID);

		void SetMetaData(List<string> keys, List<string> values);

		void HandleException(Exception e);

		void HandleException(string source, string message, string stackTrace);
	}
}
