using StaRTS.Utils.Core;
using StaRTS.Utils.Json;
using System.Collections.Generic;

namespace StaRTS.Main.Models.Player
{
	/// <summary>
	/// The player's preferences that the server keeps; SetPrefsCommand saves them there. A pref
	/// never set reads as the empty string.
	/// </summary>
	public class ServerPlayerPrefs
	{
		private readonly Dictionary<ServerPref, string> prefs = new Dictionary<ServerPref, string>();

		public ServerPlayerPrefs()
		{
			Service.Set<ServerPlayerPrefs>(this);
		}

		public string GetPref(ServerPref pref)
		{
			string value;
			return this.prefs.TryGetValue(pref, out value) ? value : string.Empty;
		}

		public void SetPref(ServerPref pref, string value)
		{
			this.prefs[pref] = value;
		}

		public string ToJson()
		{
			Serializer serializer = Serializer.Start();
			foreach (KeyValuePair<ServerPref, string> pref in this.prefs)
			{
				serializer.AddString(pref.Key.ToString(), pref.Value);
			}
			return serializer.End().ToString();
		}
	}
}
