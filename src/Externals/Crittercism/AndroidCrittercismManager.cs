/*
 * Forwards crash and error reports to a Java plugin through Unity's Android interop. Init fetches
 * the plugin's singleton, gives it the current activity as context and then initializes it. Every
 * other method calls through the handler that Init stores, so Init must run before any of them.
 */
using ICSharpCode.SharpZipLib;
using Net.RichardLord.Ash.Core;
using StaRTS.Main.Utils.Events;
using StaRTS.Utils.Core;
using StaRTS.Utils.Diagnostics;
using StaRTS.Utils.State;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StaRTS.Externals.Crittercism
{
	public class AndroidCrittercismManager : ICrittercismManager
	{
		/// <summary>
		/// Null until Init assigns it, so any call made before Init fails.
		/// </summary>
		private AndroidJavaObject crittercismHandler;

		public AndroidCrittercismManager()
		{
		}

		public void Init()
		{
			AndroidJavaClass activityClass = new AndroidJavaClass("com.cytera.starts.PluginActivity");
			AndroidJavaObject activity = activityClass.CallStatic<AndroidJavaObject>("getInstance");
			AndroidJavaClass pluginClass = new AndroidJavaClass("com.cytera.crittercism.CrittercismPlugin");
			this.crittercismHandler = pluginClass.CallStatic<AndroidJavaObject>("getInstance");
			// The activity is handed over as context before the plugin's own Init call is made.
			this.crittercismHandler.Call("SetContext", new object[]
			{
				activity
			});
			this.crittercismHandler.Call("Init", new object[]
			{
				"YOUR_CRITTERCISM_APP_ID"
			});
		}

		public void SetUserID(string userID)
		{
			this.crittercismHandler.CallStatic("SetUserName", new object[]
			{
				userID
			});
		}

		public void SetMetaData(List<string> keys, List<string> values)
		{
			// The two lists become parallel arrays, so the key at index i pairs with the value at
			// index i.
			this.crittercismHandler.CallStatic("SetMetaData", new object[]
			{
				keys.ToArray(),
				values.ToArray()
			});
		}

		public void HandleException(Exception e)
		{
			// A failure in the Java call is caught and only written to the debug log, so reporting
			// an error does not throw a second error back at the caller.
			try
			{
				this.crittercismHandler.CallStatic("LogHandledException", new object[]
				{
					e.Source,
					e.Message,
					e.StackTrace
				});
			}
			catch (Exception ex)
			{
				Service.Get<Logger>().Debug(ex.Message);
			}
		}

		/// <summary>
		/// This overload takes the parts of an exception separately, for callers such as the Unity
		/// log callback that have no Exception object.
		/// </summary>
		public void HandleException(string source, string message, string stackTrace)
		{
			try
			{
				this.crittercismHandler.CallStatic("LogHandledException", new object[]
				{
					source,
					message,
					stackTrace
				});
			}
			catch (Exception ex)
			{
				Service.Get<Logger>().Debug(ex.Message);
			}
		}
	}
}
