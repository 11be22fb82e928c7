using StaRTS.Utils.Core;
using System;
using UnityEngine;

namespace StaRTS.Externals.EnvironmentManager
{
	/// <summary>
	/// What the game knows of the device it runs on: its clock's time zone and the locale the game
	/// runs in.
	/// </summary>
	public class EnvironmentController
	{
		public EnvironmentController()
		{
			Service.Set<EnvironmentController>(this);
		}

		/// <summary>The device clock's offset from UTC now, in seconds.</summary>
		public int GetTimezoneOffsetSeconds()
		{
			return (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalSeconds;
		}

		/// <summary>Whether the device user is a restricted profile, as the plug-in activity tells.</summary>
		public bool IsRestrictedProfile()
		{
			AndroidJavaObject activity = new AndroidJavaClass("com.cytera.starts.PluginActivity").CallStatic<AndroidJavaObject>("getInstance");
			return activity.Call<bool>("isRestrictedProfile");
		}

		public string GetLocale()
		{
			return Service.Get<Lang>().DotNetLocale;
		}
	}
}
