/*
 * Gathers errors from explicit calls, the app domain's unhandled-exception event and Unity's log
 * callback, and passes each one to the Android reporting manager after refreshing the player
 * metadata. The constructor registers the controller as a service, creates and initializes the
 * manager and hooks both global handlers. Init must then be called to subscribe to PlayerIdSet,
 * which supplies the user ID once.
 */
using ICSharpCode.SharpZipLib;
using Net.RichardLord.Ash.Core;
using StaRTS.Main.Controllers.GameStates;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Utils.Events;
using StaRTS.Utils;
using StaRTS.Utils.Core;
using StaRTS.Utils.State;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StaRTS.Externals.Crittercism
{
	public class CrittercismController : IEventObserver
	{
		private ICrittercismManager crittercismManager;

		public CrittercismController()
		{
			// Registered first because the static unhandled-exception handler finds this instance
			// through Service.
			Service.Set<CrittercismController>(this);
			this.crittercismManager = new AndroidCrittercismManager();
			this.crittercismManager.Init();
			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CrittercismController.OnUnresolvedExceptionHandler);
			Application.RegisterLogCallback(new Application.LogCallback(this.LogCallbackHandler));
		}

		public void Init()
		{
			Service.Get<EventManager>().RegisterObserver(this, EventId.PlayerIdSet, EventPriority.Default);
		}

		public EatResponse OnEvent(EventId id, object cookie)
		{
			if (id == EventId.PlayerIdSet)
			{
				this.crittercismManager.SetUserID(cookie as string);
				// Unsubscribes after the first ID, so later PlayerIdSet events are ignored.
				// Because the cookie is cast with as, a cookie that is not a string passes null.
				Service.Get<EventManager>().UnregisterObserver(this, EventId.PlayerIdSet);
			}
			return EatResponse.NotEaten;
		}

		public void LogHandledException(Exception e)
		{
			this.SetUserMetaData();
			this.crittercismManager.HandleException(e);
		}

		public void LogHandledException(string message)
		{
			this.SetUserMetaData();
			// The message is wrapped in a new Exception that is never thrown, so it carries no
			// stack trace.
			this.crittercismManager.HandleException(new Exception(message));
		}

		public static void OnUnresolvedExceptionHandler(object sender, UnhandledExceptionEventArgs args)
		{
			// This handler is static because it is attached to the AppDomain event, and it returns
			// early when the arguments or the exception object are missing.
			if (args == null || args.ExceptionObject == null)
			{
				return;
			}
			// Every exception is reported, whatever its subclass.
			if (!(args.ExceptionObject is Exception))
			{
				return;
			}
			CrittercismController crittercismController = Service.Get<CrittercismController>();
			crittercismController.SetUserMetaData();
			Exception e = (Exception)args.ExceptionObject;
			crittercismController.crittercismManager.HandleException(e);
		}

		public void LogCallbackHandler(string message, string stack, LogType type)
		{
			// Only Exception, Error and Assert entries are reported, and the message is sent as
			// both the source and the message.
			if (type == LogType.Exception || type == LogType.Error || type == LogType.Assert)
			{
				this.SetUserMetaData();
				this.crittercismManager.HandleException(message, message, stack);
			}
		}

		private void SetUserMetaData()
		{
			CurrentPlayer currentPlayer = Service.Get<CurrentPlayer>();
			// If no CurrentPlayer is available, no metadata is sent.
			if (currentPlayer == null)
			{
				return;
			}
			// Keys and values are added in pairs, so both lists always have the same length.
			List<string> keys = new List<string>();
			List<string> values = new List<string>();
			keys.Add("level");
			// The level entry is filled from the XP amount.
			values.Add(currentPlayer.CurrentXPAmount.ToString());
			keys.Add("credit_balance");
			values.Add(currentPlayer.CurrentCreditsAmount.ToString());
			keys.Add("alloy_balance");
			values.Add(currentPlayer.CurrentMaterialsAmount.ToString());
			keys.Add("crystal_balance");
			values.Add(currentPlayer.CurrentCrystalsAmount.ToString());
			keys.Add("faction");
			values.Add(currentPlayer.Faction.ToString());
			IState currentState = Service.Get<GameStateMachine>().CurrentState;
			keys.Add("CurrentGameState");
			values.Add(currentState.ToString());
			this.crittercismManager.SetMetaData(keys, values);
		}
	}
}
