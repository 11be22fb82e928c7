/*
 * Keeps the client's squad state: cached squad lists, squad chat notifications, per-request
 * donation tallies and the cooldown on the player's own troop requests. The constructor registers
 * the instance as a service. Init must run once the EventManager and CurrentPlayer services exist;
 * it sets where notification pulls start, starts the repeating notification pull and schedules
 * InitSquadData one second later, which pulls squad details and sets Ready. Adding a troop-request
 * notification puts it in both NotificationList and the chat services manager after removing that
 * player's earlier requests from both. Two repeating view timers run here: the notification pull
 * and, while a request is on cooldown, a 10-second recheck that notifies
 * TroopRequestCostUpdateEvent listeners.
 */
using Net.RichardLord.Ash.Core;
using StaRTS.Chat;
using StaRTS.Chat.Consts;
using StaRTS.Chat.Responses;
using StaRTS.Externals.Manimal;
using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Main.Controllers;
using StaRTS.Main.Controllers.ServerMessages;
using StaRTS.Main.Models.Commands;
using StaRTS.Main.Models.Commands.Player;
using StaRTS.Main.Models.Commands.Squad;
using StaRTS.Main.Models.Commands.Squad.Responses;
using StaRTS.Main.Models.Leaderboard;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Models.Squad.SquadEntities;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Main.Utils;
using StaRTS.Main.Utils.Events;
using StaRTS.Main.Views.UX.Screens;
using StaRTS.Utils;
using StaRTS.Utils.Core;
using StaRTS.Utils.Diagnostics;
using StaRTS.Utils.Scheduling;
using System;
using System.Collections.Generic;
using OnFailureCallback = StaRTS.Main.Models.Commands.Squad.SquadCommandHandler.OnFailureCallback;
using OnSuccessCallback = StaRTS.Main.Models.Commands.Squad.SquadCommandHandler.OnSuccessCallback;

namespace StaRTS.Main.Models.Squad
{
	public class SquadManager : ISquadManager, IEventObserver
	{
		/// <summary>
		/// One donation record for a request: an amount and an id, which is either a donation
		/// notification id or the local player's id for the zero-amount record made by
		/// CanSendTroopsToUser.
		/// </summary>
		private class DonationData
		{

			public int DonationAmount;

			public string DonationId;
		}

		private const float TIMER_REPEAT_DELAY = 10f;

		/// <summary>
		/// Subtracted from a start timestamp so the first notification pull begins 60 units
		/// earlier, e.g. a join date of 1000 starts pulls at 940.
		/// </summary>
		private const int NOTIFS_LAST_PULL_OFFSET = 60;

		/// <summary>
		/// Interval passed to the repeating notification pull timer while the squad panel is open;
		/// PULL_DELTA_CLOSED is used otherwise.
		/// </summary>
		private const int PULL_DELTA = 20;

		private const int PULL_DELTA_CLOSED = 40;

		private const float SM_INIT_PAUSE = 1f;

		/// <summary>
		/// Value stored under ServerPref.SquadIntroViewed once the intro has been shown; any other
		/// value counts as not viewed.
		/// </summary>
		private const string SQUAD_INTRO_VIEWED_PREF = "1";

		public List<SquadEntity> FullSquadList
		{
			get;
			set;
		}

		public List<SquadEntity> FeaturedSquadList
		{
			get;
			set;
		}

		public List<SquadEntity> SearchedSquadList
		{
			get;
			set;
		}

		/// <summary>
		/// The leaderboard lists are read from LeaderboardController on every access and are not
		/// cached here.
		/// </summary>
		public List<SquadEntity> LBSquadsSquadList
		{
			get
			{
				return Service.Get<LeaderboardController>().Squads.List;
			}
		}

		public List<PlayerLBEntity> LBLeadersPlayerList
		{
			get
			{
				return Service.Get<LeaderboardController>().Leaders.List;
			}
		}

		public List<PlayerLBEntity> LBFriendsPlayerList
		{
			get
			{
				return Service.Get<LeaderboardController>().Friends.List;
			}
		}

		/// <summary>
		/// Kept in insertion order; UpdatedLastNotifTimestamp takes the last entry's TimeSent as
		/// the start of the next pull.
		/// </summary>
		public List<SquadNotificationEntity> NotificationList = new List<SquadNotificationEntity>();

		public List<TroopDonateVO> SquadTroops
		{
			get;
			set;
		}

		public int SquadTroopsCount
		{
			get;
			set;
		}

		public bool Ready;

		public bool FeaturedSquadDetailsIn;

		/// <summary>
		/// Maps a request id to its donation records; GetDonationAmount sums them and compares the
		/// sum with GameConstants.MAX_PER_USER_TROOP_DONATION.
		/// </summary>
		private Dictionary<string, List<SquadManager.DonationData>> TroopRequestDict = new Dictionary<string, List<SquadManager.DonationData>>();

		private EventManager eventManager;

		private CurrentPlayer player;

		/// <summary>
		/// One shared response object, overwritten and handed to the success callback each time
		/// PullSquadDetails answers from the cache.
		/// </summary>
		private SquadDetailsResponse squadDetailsResponse = new SquadDetailsResponse(false);

		/// <summary>
		/// Set by UpdateSquadNotificationDelay so the next GetSquadNotification kills the pull
		/// timer and creates a new one with the new pullDelta.
		/// </summary>
		private bool recreateTimer;

		/// <summary>
		/// Cooldown in seconds between troop requests. It stays 0 until
		/// RegisterTroopRequestUpdateEvent or UpdateTroopRequestTimestamp sets it, so before then
		/// the time left is counted from LastTroopRequestTime alone.
		/// </summary>
		private int troopRequestDelay;

		/// <summary>
		/// Zero means no cooldown recheck timer is running; notifTimerID uses 0 the same way for
		/// the pull timer.
		/// </summary>
		private uint troopTimerID;

		private uint notifTimerID;

		private uint lastSquadPullTimestamp;

		/// <summary>
		/// Passed as true to PullSquadNotifs on the first pull made while the player is in a squad,
		/// then cleared.
		/// </summary>
		private bool firstNotificationPull = true;

		private int pullDelta = PULL_DELTA_CLOSED;

		public event SquadsDetailCallBack FeaturedDetailsDelegate;

		public event SquadsDetailCallBack CurrentSquadDelegate;

		public event TroopRequestCostUpdate TroopRequestCostUpdateEvent;

		/// <summary>
		/// Only registers the instance and creates empty lists; services are looked up in Init,
		/// which must be called before the methods that use player or eventManager.
		/// </summary>
		public SquadManager()
		{
			Service.Set<ISquadManager>(this);
			Service.Set<SquadManager>(this);
			this.FullSquadList = new List<SquadEntity>();
			this.FeaturedSquadList = new List<SquadEntity>();
			this.SearchedSquadList = new List<SquadEntity>();
			this.SquadTroops = new List<TroopDonateVO>();
		}

		/// <summary>
		/// If SquadJoinDate is 60 or less, lastSquadPullTimestamp stays 0.
		/// UpdateSquadNotificationDelay(false) sets the closed interval and pulls at once if the
		/// player has a squad; InitSquadData follows from a one-shot one-second timer.
		/// </summary>
		public void Init()
		{
			this.eventManager = Service.Get<EventManager>();
			this.player = Service.Get<CurrentPlayer>();
			if (this.player.SquadJoinDate > NOTIFS_LAST_PULL_OFFSET)
			{
				this.SetSquadNotifsStartingTime(this.player.SquadJoinDate - NOTIFS_LAST_PULL_OFFSET, false);
			}
			this.UpdateSquadNotificationDelay(false);
			Service.Get<ViewTimerManager>().CreateViewTimer(SM_INIT_PAUSE, false, new TimerDelegate(this.InitSquadData), null);
		}

		/// <summary>
		/// Counts capacity used, not troop numbers: each entry adds Amount times its TroopTypeVO
		/// Size, e.g. 3 troops of size 2 plus 1 of size 5 gives 11. An empty list or a missing data
		/// controller yields 0.
		/// </summary>
		public void UpdateSquadTroopCount(List<TroopDonateVO> troopsList, out int troopsCount)
		{
			IDataController dataController = Service.Get<IDataController>();
			if (dataController != null && troopsList.Count > 0)
			{
				troopsCount = 0;
				int i = 0;
				int count = troopsList.Count;
				while (i < count)
				{
					troopsCount += troopsList[i].Amount * dataController.Get<TroopTypeVO>(troopsList[i].TroopID).Size;
					i++;
				}
				return;
			}
			troopsCount = 0;
		}

		/// <summary>
		/// Returns whether sne was a troop request. The chat view is reloaded and re-sorted only
		/// for troop requests when canReloadAndSort is true.
		/// </summary>
		public bool AddSquadNotificationEntity(SquadNotificationEntity sne, bool canReloadAndSort)
		{
			bool isTroopRequest = sne.Type == MessageType.TroopRequest;
			if (isTroopRequest)
			{
				// Drops every earlier troop request by the same player from both lists, so only
				// the newest one is shown.
				this.RemoveLastTroopRequest(sne);
			}
			this.NotificationList.Add(sne);
			ChatServicesManager chatServicesManager = Service.Get<ChatServicesManager>();
			chatServicesManager.AddNotification(sne);
			if (isTroopRequest && canReloadAndSort)
			{
				chatServicesManager.ReloadAndSortMessages();
			}
			return isTroopRequest;
		}

		/// <summary>
		/// Relies on NotificationList being in time order; an empty list leaves the timestamp
		/// unchanged.
		/// </summary>
		public void UpdatedLastNotifTimestamp()
		{
			if (this.NotificationList.Count > 0)
			{
				this.lastSquadPullTimestamp = this.NotificationList[this.NotificationList.Count - 1].TimeSent;
			}
		}

		/// <summary>
		/// Amount comes from the cached SquadTroopsCount, so that count must be current before this
		/// is called; e.g. capacity 20 with 5 held gives AmountRemaining 15.
		/// </summary>
		public SquadNotificationEntity CreateTroopRequestNotif(string msg, int capacity)
		{
			SquadNotificationEntity squadNotificationEntity = new SquadNotificationEntity();
			squadNotificationEntity.PlayerID = this.player.PlayerId;
			squadNotificationEntity.PlayerName = this.player.PlayerName;
			squadNotificationEntity.TimeSent = ServerTime.Time;
			squadNotificationEntity.Message = msg;
			squadNotificationEntity.Type = MessageType.TroopRequest;
			squadNotificationEntity.CreatedThisSession = false;
			squadNotificationEntity.Amount = this.SquadTroopsCount;
			squadNotificationEntity.TotalCapacity = capacity;
			squadNotificationEntity.AmountRemaining = squadNotificationEntity.TotalCapacity - squadNotificationEntity.Amount;
			squadNotificationEntity.Status = 0;
			this.AddSquadNotificationEntity(squadNotificationEntity, true);
			return squadNotificationEntity;
		}

		/// <summary>
		/// The offset is subtracted only when setTime is above it, which keeps the unsigned value
		/// from wrapping: 500 gives 440, while 30 stays 30.
		/// </summary>
		public void SetSquadNotifsStartingTime(uint setTime, bool subtractOffset)
		{
			if (subtractOffset && setTime > NOTIFS_LAST_PULL_OFFSET)
			{
				this.lastSquadPullTimestamp = setTime - NOTIFS_LAST_PULL_OFFSET;
			}
			else
			{
				this.lastSquadPullTimestamp = setTime;
			}
		}

		/// <summary>
		/// Only requests made by the local player that carry a RequestId are tracked. A new request
		/// id gets a list holding this donation. A known NotifID has its amount replaced. Otherwise
		/// the zero-amount record keyed by the player's id is removed and a new record is appended.
		/// </summary>
		public void UpdateTroopRequestDict(SquadNotificationEntity sne)
		{
			if (this.player.PlayerId == sne.PlayerID && !string.IsNullOrEmpty(sne.RequestId))
			{
				List<SquadManager.DonationData> list;
				SquadManager.DonationData item;
				if (this.TroopRequestDict.ContainsKey(sne.RequestId))
				{
					list = this.TroopRequestDict[sne.RequestId];
				}
				else
				{
					list = new List<SquadManager.DonationData>();
					item = new SquadManager.DonationData
					{
						DonationAmount = sne.Amount,
						DonationId = sne.NotifID
					};
					list.Add(item);
					this.TroopRequestDict.Add(sne.RequestId, list);
					return;
				}
				int i = 0;
				int count = list.Count;
				while (i < count)
				{
					item = list[i];
					if (item.DonationId == sne.NotifID)
					{
						item.DonationAmount = sne.Amount;
						return;
					}
					i++;
				}
				int j = 0;
				int count2 = list.Count;
				while (j < count2)
				{
					item = list[j];
					if (item.DonationId == this.player.PlayerId)
					{
						list.RemoveAt(j);
						break;
					}
					j++;
				}
				item = new SquadManager.DonationData
				{
					DonationAmount = sne.Amount,
					DonationId = sne.NotifID
				};
				list.Add(item);
			}
		}

		/// <summary>
		/// Adds one to the last record of the request, which is the most recently appended
		/// donation; an unknown id is logged and changes nothing.
		/// </summary>
		public void TroopSentToUser(string requestId)
		{
			if (!this.TroopRequestDict.ContainsKey(requestId))
			{
				Service.Get<Logger>().Error("Unknown troop request id for sent troop");
				return;
			}
			List<SquadManager.DonationData> list = this.TroopRequestDict[requestId];
			list[list.Count - 1].DonationAmount++;
		}

		/// <summary>
		/// The request id here is the NotifID of the recipient's first troop-request notification
		/// in the list. If it has no records yet, a zero-amount record under the local player's id
		/// is created so the sum below has a key to read. The method returns true while that sum is
		/// below the per-user limit.
		/// </summary>
		public bool CanSendTroopsToUser(string recipientId)
		{
			string requestId = null;
			int i = 0;
			int count = this.NotificationList.Count;
			while (i < count)
			{
				SquadNotificationEntity squadNotificationEntity = this.NotificationList[i];
				if (squadNotificationEntity.Type == MessageType.TroopRequest && squadNotificationEntity.PlayerID == recipientId)
				{
					requestId = squadNotificationEntity.NotifID;
					break;
				}
				i++;
			}
			if (requestId == null)
			{
				Service.Get<Logger>().Error("Unknown recipient id for troop sendability");
				return false;
			}
			if (!this.TroopRequestDict.ContainsKey(requestId))
			{
				List<SquadManager.DonationData> list = new List<SquadManager.DonationData>();
				SquadManager.DonationData item = new SquadManager.DonationData
				{
					DonationAmount = 0,
					DonationId = this.player.PlayerId
				};
				list.Add(item);
				this.TroopRequestDict.Add(requestId, list);
			}
			return this.GetDonationAmount(requestId) < GameConstants.MAX_PER_USER_TROOP_DONATION;
		}

		/// <summary>
		/// Limit minus the summed donations for the request; an unknown id is logged and reported
		/// as 0.
		/// </summary>
		public int GetRemainingPerUserTroopDonations(string requestId)
		{
			if (!this.TroopRequestDict.ContainsKey(requestId))
			{
				Service.Get<Logger>().Error("Unknown troop request id for remaining troop count");
				return 0;
			}
			return GameConstants.MAX_PER_USER_TROOP_DONATION - this.GetDonationAmount(requestId);
		}

		/// <summary>
		/// Reads the dictionary without checking the key, so callers check ContainsKey or add the
		/// entry first.
		/// </summary>
		private int GetDonationAmount(string requestId)
		{
			int amount = 0;
			List<SquadManager.DonationData> list = this.TroopRequestDict[requestId];
			int i = 0;
			int count = list.Count;
			while (i < count)
			{
				amount += list[i].DonationAmount;
				i++;
			}
			return amount;
		}

		/// <summary>
		/// A squad already in FullSquadList with DetailsPulled is answered at once from the cache,
		/// with a null cookie; for the user's own squad it also becomes player.Squad. Otherwise the
		/// server request depends on usersSquad.
		/// </summary>
		public void PullSquadDetails(OnSuccessCallback onSuccessCallback, OnFailureCallback onFailureCallback, string squadID, bool usersSquad)
		{
			SquadEntity squadByID = this.GetSquadByID(squadID);
			if (squadByID == null || !squadByID.DetailsPulled)
			{
				if (usersSquad)
				{
					SquadCommandHandler.GetSquadDetails(onSuccessCallback, onFailureCallback);
				}
				else
				{
					SquadCommandHandler.GetPublicSquadDetails(onSuccessCallback, onFailureCallback, squadID);
				}
			}
			else
			{
				if (usersSquad)
				{
					this.player.Squad = squadByID;
				}
				this.squadDetailsResponse.SquadEnt = squadByID;
				onSuccessCallback(this.squadDetailsResponse, null);
			}
		}

		/// <summary>
		/// Replaces the first entry with a matching SquadID and returns the new entity; if there is
		/// no match the entity is appended and null is returned, so null means it was added.
		/// </summary>
		public SquadEntity SetDetailsByID(string squadID, SquadEntity entity)
		{
			int i = 0;
			int count = this.FullSquadList.Count;
			while (i < count)
			{
				SquadEntity squadEntity = this.FullSquadList[i];
				if (squadEntity.SquadID == squadID)
				{
					this.FullSquadList[i] = entity;
					return this.FullSquadList[i];
				}
				i++;
			}
			this.FullSquadList.Add(entity);
			return null;
		}

		/// <summary>
		/// Linear search returning the first match by SquadID, or null; GetSquadByName does the
		/// same with an exact, case-sensitive name match.
		/// </summary>
		public SquadEntity GetSquadByID(string squadID)
		{
			int i = 0;
			int count = this.FullSquadList.Count;
			while (i < count)
			{
				SquadEntity squadEntity = this.FullSquadList[i];
				if (squadEntity.SquadID == squadID)
				{
					return squadEntity;
				}
				i++;
			}
			return null;
		}

		public SquadEntity GetSquadByName(string squadName)
		{
			int i = 0;
			int count = this.FullSquadList.Count;
			while (i < count)
			{
				SquadEntity squadEntity = this.FullSquadList[i];
				if (squadEntity.SquadName == squadName)
				{
					return squadEntity;
				}
				i++;
			}
			return null;
		}

		/// <summary>
		/// Works both as the pull timer callback and as a direct call. With a squad it makes sure
		/// the repeating timer exists and then pulls from lastSquadPullTimestamp. Without a squad
		/// it only stops the timer.
		/// </summary>
		public void GetSquadNotification(uint id, object cookie)
		{
			if (this.player.Squad != null)
			{
				if (this.recreateTimer)
				{
					this.recreateTimer = false;
					this.KillNotifTimer();
				}
				if (this.notifTimerID == 0u)
				{
					// The timer repeats every pullDelta seconds, so the first call both pulls now
					// and schedules the later pulls.
					this.notifTimerID = Service.Get<ViewTimerManager>().CreateViewTimer(this.pullDelta, true, new TimerDelegate(this.GetSquadNotification), null);
				}
				SquadCommandHandler.PullSquadNotifs(null, null, this.lastSquadPullTimestamp, this.firstNotificationPull);
				if (this.firstNotificationPull)
				{
					this.firstNotificationPull = false;
					return;
				}
			}
			else
			{
				this.KillNotifTimer();
			}
		}

		/// <summary>
		/// Changing the interval forces the timer to be rebuilt and also pulls at once, so opening
		/// the panel fetches notifications without waiting for the next tick.
		/// </summary>
		public void UpdateSquadNotificationDelay(bool isOpen)
		{
			if (isOpen)
			{
				this.pullDelta = PULL_DELTA;
			}
			else
			{
				this.pullDelta = PULL_DELTA_CLOSED;
			}
			this.recreateTimer = true;
			this.GetSquadNotification(0u, null);
		}

		private void KillNotifTimer()
		{
			if (this.notifTimerID != 0u)
			{
				Service.Get<ViewTimerManager>().KillViewTimer(this.notifTimerID);
				this.notifTimerID = 0u;
			}
		}

		/// <summary>
		/// Removes every troop request from that player, not only the latest. Both loops walk
		/// backwards so RemoveAt does not shift entries that are still to be checked.
		/// </summary>
		public void RemoveLastTroopRequest(SquadNotificationEntity squadNotifEntity)
		{
			if (this.NotificationList.Count > 0)
			{
				for (int i = this.NotificationList.Count - 1; i >= 0; i--)
				{
					SquadNotificationEntity squadNotificationEntity = this.NotificationList[i];
					if (squadNotificationEntity.Type == MessageType.TroopRequest && squadNotificationEntity.PlayerID == squadNotifEntity.PlayerID)
					{
						this.NotificationList.RemoveAt(i);
					}
				}
			}
			ChatServicesManager chatServicesManager = Service.Get<ChatServicesManager>();
			if (chatServicesManager.ChatElements.Count > 0)
			{
				for (int j = chatServicesManager.ChatElements.Count - 1; j >= 0; j--)
				{
					SubscribeResponseText subscribeResponseText = chatServicesManager.ChatElements[j];
					if (subscribeResponseText.Layout == MessageType.TroopRequest && subscribeResponseText.UserId == squadNotifEntity.PlayerID)
					{
						chatServicesManager.ChatElements.RemoveAt(j);
					}
				}
			}
		}

		/// <summary>
		/// Applies only when the incoming entity is a donation sent later than a troop request with
		/// the same RecipientId. With AmountRemaining 8 and capacity 20, Amount becomes 12. A
		/// remaining count of 0 or less marks the request CreatedThisSession and passes true to
		/// UpdateNotification.
		/// </summary>
		public void UpdateNotificationDetails(SquadNotificationEntity squadNotifEntity)
		{
			ChatServicesManager chatServicesManager = Service.Get<ChatServicesManager>();
			for (int i = 0; i < this.NotificationList.Count; i++)
			{
				SquadNotificationEntity squadNotificationEntity = this.NotificationList[i];
				if (squadNotificationEntity.Type == MessageType.TroopRequest && squadNotifEntity.Type == MessageType.TroopDonation && string.Equals(squadNotificationEntity.RecipientId, squadNotifEntity.RecipientId) && squadNotifEntity.TimeSent > squadNotificationEntity.TimeSent)
				{
					if (squadNotifEntity.AmountRemaining > 0)
					{
						squadNotificationEntity.Amount = squadNotificationEntity.TotalCapacity - squadNotifEntity.AmountRemaining;
						squadNotificationEntity.AmountRemaining = squadNotifEntity.AmountRemaining;
						this.NotificationList[i] = squadNotificationEntity;
						chatServicesManager.UpdateNotification(this.NotificationList[i], false);
					}
					else
					{
						this.NotificationList[i].CreatedThisSession = true;
						chatServicesManager.UpdateNotification(this.NotificationList[i], true);
					}
				}
			}
		}

		/// <summary>
		/// Players without a squad get the join screen; members open the squad screen on the chat
		/// tab.
		/// </summary>
		public void OpenSquadPanel()
		{
			if (this.player.Squad == null)
			{
				Service.Get<ScreenController>().AddScreen(new SquadJoinScreen());
				return;
			}
			Service.Get<ScreenController>().AddScreen(new SquadScreen(SocialTabs.Chat));
		}

		/// <summary>
		/// Players without a squad see the intro screen until the pref is set. The pref is written
		/// the first time either screen opens and is then sent to the server with a
		/// SetPrefsCommand.
		/// </summary>
		public void OpenSquadBuildingInfoScreen(Entity selectedBuilding)
		{
			ServerPlayerPrefs serverPlayerPrefs = Service.Get<ServerPlayerPrefs>();
			string introViewedPref = serverPlayerPrefs.GetPref(ServerPref.SquadIntroViewed);
			bool introViewed = introViewedPref == SQUAD_INTRO_VIEWED_PREF;
			if (this.player.Squad != null || introViewed)
			{
				Service.Get<ScreenController>().AddScreen(new SquadBuildingScreen(selectedBuilding));
			}
			else
			{
				Service.Get<ScreenController>().AddScreen(new SquadIntroScreen());
			}
			if (!introViewed)
			{
				serverPlayerPrefs.SetPref(ServerPref.SquadIntroViewed, SQUAD_INTRO_VIEWED_PREF);
				SetPrefsCommand setPrefsCommand = new SetPrefsCommand(false);
				Service.Get<ServerAPI>().Enqueue(setPrefsCommand);
			}
		}

		/// <summary>
		/// Both the success and the failure handler remove their delegates and call
		/// SquadManagerReady, so waiting callbacks run even when the request fails.
		/// </summary>
		public void PullFeaturedSquadsDetails()
		{
			SquadCommandHandler.GetFeaturedSquadsDetails(new OnSuccessCallback(this.OnFeaturedSquadSuccess), new OnFailureCallback(this.OnFeaturedSquadFailure));
		}

		private void OnFeaturedSquadSuccess(AbstractResponse response, object cookie)
		{
			SquadCommandHandler.RemoveDelegates(new OnSuccessCallback(this.OnFeaturedSquadSuccess), new OnFailureCallback(this.OnFeaturedSquadFailure), CommandType.Featured);
			this.SquadManagerReady();
		}

		private void OnFeaturedSquadFailure(uint status, object cookie)
		{
			SquadCommandHandler.RemoveDelegates(new OnSuccessCallback(this.OnFeaturedSquadSuccess), new OnFailureCallback(this.OnFeaturedSquadFailure), CommandType.Featured);
			this.SquadManagerReady();
		}

		/// <summary>
		/// Listeners are invoked but not removed, so a callback added by FeaturedDetailsCheck runs
		/// again on each later featured pull.
		/// </summary>
		private void SquadManagerReady()
		{
			this.FeaturedSquadDetailsIn = true;
			if (this.FeaturedDetailsDelegate != null)
			{
				this.FeaturedDetailsDelegate();
			}
		}

		private void OnReady()
		{
			this.Ready = true;
			Service.Get<ChatServicesManager>().Subscribe(null, null);
		}

		/// <summary>
		/// Registers for squad messages before any request goes out. Ready is set in this same
		/// call, without waiting for the server replies.
		/// </summary>
		private void InitSquadData(uint id, object cookie)
		{
			this.eventManager.RegisterObserver(this, EventId.SquadMessage, EventPriority.Default);
			if (this.player.Squad == null)
			{
				this.PullFeaturedSquadsDetails();
			}
			else
			{
				SquadCommandHandler.GetSquadDetails(null, null);
			}
			int troopsCount;
			this.UpdateSquadTroopCount(this.SquadTroops, out troopsCount);
			this.SquadTroopsCount = troopsCount;
			this.OnReady();
		}

		/// <summary>
		/// Asks for the squad details again when the manager is not ready or the player's squad has
		/// no details or members; detailsReadyCB is only added to CurrentSquadDelegate and is not
		/// called here. The open-panel pull interval is applied on every call.
		/// </summary>
		public void SquadReadyCheckAndGetSquadNotifs(SquadsDetailCallBack detailsReadyCB)
		{
			if (!this.Ready || (this.player.Squad != null && (!this.player.Squad.DetailsPulled || this.player.Squad.UserList.Count == 0)))
			{
				this.CurrentSquadDelegate = (SquadsDetailCallBack)Delegate.Combine(this.CurrentSquadDelegate, detailsReadyCB);
				SquadCommandHandler.GetSquadDetails(null, null);
			}
			this.UpdateSquadNotificationDelay(true);
		}

		/// <summary>
		/// Pulls only when the featured details have not arrived or the list is empty; when they
		/// are already present, detailsReadyCB is not called here.
		/// </summary>
		public void FeaturedDetailsCheck(SquadsDetailCallBack detailsReadyCB)
		{
			if (!this.FeaturedSquadDetailsIn || this.FeaturedSquadList.Count == 0)
			{
				this.FeaturedDetailsDelegate = (SquadsDetailCallBack)Delegate.Combine(this.FeaturedDetailsDelegate, detailsReadyCB);
				this.PullFeaturedSquadsDetails();
			}
		}

		/// <summary>
		/// Removing updateCB before adding it keeps a repeated registration from firing the same
		/// callback twice. The check then runs once at once to report the current state.
		/// </summary>
		public void RegisterTroopRequestUpdateEvent(TroopRequestCostUpdate updateCB)
		{
			this.troopRequestDelay = GameConstants.SQUAD_TROOP_REQUEST_THROTTLE_MINUTES * 60;
			if (updateCB != null)
			{
				this.TroopRequestCostUpdateEvent -= updateCB;
				this.TroopRequestCostUpdateEvent = (TroopRequestCostUpdate)Delegate.Combine(this.TroopRequestCostUpdateEvent, updateCB);
			}
			this.TroopRequestCostUpdateCheck(0u, null);
		}

		public void UnRegisterTroopRequestUpdateEvent(TroopRequestCostUpdate updateCB)
		{
			this.TroopRequestCostUpdateEvent -= updateCB;
			// The timer is stopped only when the last listener leaves.
			if (this.TroopRequestCostUpdateEvent == null && this.troopTimerID != 0u)
			{
				// The timer id is reset, so a later check creates a new timer.
				Service.Get<ViewTimerManager>().KillViewTimer(this.troopTimerID);
				this.troopTimerID = 0u;
			}
		}

		/// <summary>
		/// When the cooldown is over, the recheck timer is stopped and listeners get (0, true).
		/// Otherwise a single repeating 10-second timer is started if none is running, and
		/// listeners get (0, false) on every tick.
		/// </summary>
		private void TroopRequestCostUpdateCheck(uint id, object cookie)
		{
			if (this.CanSendTroopRequest())
			{
				if (this.troopTimerID != 0u)
				{
					// troopTimerID is reset after the kill, so the repeating check restarts once a
					// request is sent again.
					Service.Get<ViewTimerManager>().KillViewTimer(this.troopTimerID);
					this.troopTimerID = 0u;
				}
				if (this.TroopRequestCostUpdateEvent != null)
				{
					this.TroopRequestCostUpdateEvent(0u, true);
				}
				return;
			}
			if (this.troopTimerID == 0u)
			{
				this.troopTimerID = Service.Get<ViewTimerManager>().CreateViewTimer(TIMER_REPEAT_DELAY, true, new TimerDelegate(this.TroopRequestCostUpdateCheck), null);
			}
			if (this.TroopRequestCostUpdateEvent != null)
			{
				this.TroopRequestCostUpdateEvent(0u, false);
			}
		}

		/// <summary>
		/// E.g. last request 1000, delay 300 and server time 1200 give 100. At server time 1400 the
		/// unsigned subtraction wraps, the int cast turns it into -100, and the result is clamped
		/// to 0.
		/// </summary>
		public int GetTimeLeftForNextRequest()
		{
			uint serverTime = Service.Get<ServerAPI>().ServerTime;
			uint lastTroopRequestTime = Service.Get<CurrentPlayer>().LastTroopRequestTime;
			uint nextRequestTime = lastTroopRequestTime + (uint)this.troopRequestDelay;
			int timeLeft = (int)(nextRequestTime - serverTime);
			if (timeLeft < 0)
			{
				timeLeft = 0;
			}
			return timeLeft;
		}

		public int GetCrystalCostOnSpeedUp()
		{
			return GameUtils.SecondsToCrystals(this.GetTimeLeftForNextRequest());
		}

		public bool CanSendTroopRequest()
		{
			return this.GetTimeLeftForNextRequest() == 0;
		}

		/// <summary>
		/// Refreshes SquadTroopsCount first; the storage counts as full when the used capacity
		/// equals or exceeds the building's Storage.
		/// </summary>
		public bool SquadTroopCapacityFull(BuildingTypeVO buildingInfo)
		{
			int troopsCount;
			this.UpdateSquadTroopCount(this.SquadTroops, out troopsCount);
			this.SquadTroopsCount = troopsCount;
			return this.SquadTroopsCount >= buildingInfo.Storage;
		}

		/// <summary>
		/// The screen is told whether the cooldown is over; once a request is sent it calls back to
		/// UpdateTroopRequestTimestamp.
		/// </summary>
		public void SendTroopRequest()
		{
			Service.Get<ScreenController>().AddScreen(new SquadTroopRequestScreen(this.CanSendTroopRequest(), new SquadTroopRequestScreen.OnRequestSentCallBack(this.UpdateTroopRequestTimestamp)));
		}

		/// <summary>
		/// Stamps the request with server time, which restarts the cooldown; the check that follows
		/// starts the recheck timer and sends (0, false) to listeners.
		/// </summary>
		private void UpdateTroopRequestTimestamp()
		{
			Service.Get<CurrentPlayer>().LastTroopRequestTime = Service.Get<ServerAPI>().ServerTime;
			this.troopRequestDelay = GameConstants.SQUAD_TROOP_REQUEST_THROTTLE_MINUTES * 60;
			this.TroopRequestCostUpdateCheck(0u, null);
		}

		/// <summary>
		/// Only a join-request-accepted message, matched against the enum name ignoring case, has
		/// an effect. It sets a squad entity holding just the id and name, then asks the server for
		/// full details. The reply is NotEaten in every case, so other observers still get the
		/// event.
		/// </summary>
		public EatResponse OnEvent(EventId id, object cookie)
		{
			if (id == EventId.SquadMessage)
			{
				GuildMessage guildMessage = cookie as GuildMessage;
				string message = string.Empty;
				if (string.Equals(guildMessage.eventId, MessageType.JoinRequestAccepted.ToString(), StringComparison.OrdinalIgnoreCase))
				{
					message = Service.Get<Lang>().Get("SQUAD_ACCEPTED_MESSAGE", new object[]
					{
						guildMessage.guildName
					});
					SquadEntity squadEntity = new SquadEntity();
					squadEntity.SquadID = guildMessage.guildId;
					squadEntity.SquadName = guildMessage.guildName;
					this.player.Squad = squadEntity;
					SquadCommandHandler.GetSquadDetails(null, null);
				}
				if (!string.IsNullOrEmpty(message))
				{
					// A modal alert is used when any screen is open; otherwise the message is
					// shown as player instructions.
					ScreenBase highestLevelScreen = Service.Get<ScreenController>().GetHighestLevelScreen<ScreenBase>();
					if (highestLevelScreen != null)
					{
						AlertScreen.ShowModal(false, null, message, null, null);
					}
					else
					{
						Service.Get<UXController>().MiscElementsManager.ShowPlayerInstructions(message, 1f, 10f);
					}
				}
			}
			return EatResponse.NotEaten;
		}
	}
}
