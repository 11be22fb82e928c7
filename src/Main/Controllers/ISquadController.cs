/*
 * Declares the callback delegates and the squad controller interface. The interface holds cached
 * featured, searched and invite lists and a set of pending join request ids. It also covers
 * notification handling, donation limits, detail fetches with success and failure callbacks, troop
 * request timing and cost, and event handling that returns an EatResponse.
 */
using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Main.Controllers.ServerMessages;
using StaRTS.Main.Models.Entities;
using StaRTS.Main.Models.Player.Misc;
using StaRTS.Main.Models.Squads;
using StaRTS.Main.Utils.Events;
using StaRTS.Utils;
using System;
using System.Collections.Generic;
using Net.RichardLord.Ash.Core;

namespace StaRTS.Main.Controllers
{
	/// <summary>
	/// Receives the response together with an opaque cookie object.
	/// </summary>
	public delegate void OnSuccessCallback(AbstractResponse response, object cookie);
	/// <summary>
	/// Receives a numeric status instead of a response, plus the same kind of cookie.
	/// </summary>
	public delegate void OnFailureCallback(uint status, object cookie);
	public delegate void SquadsDetailCallBack();
	/// <summary>
	/// Gets a flag saying whether troops can be requested; callers add and remove it through the
	/// register and unregister methods below.
	/// </summary>
	public delegate void TroopRequestCostUpdate(bool canRequestTroops);
	public interface ISquadController
	{
		List<Squad> FeaturedSquadList
		{
			get;
			set;
		}

		List<Squad> SearchedSquadList
		{
			get;
			set;
		}

		List<SquadInvite> SquadInvites
		{
			get;
			set;
		}

		/// <summary>
		/// A hash set, so each squad id can appear at most once.
		/// </summary>
		HashSet<string> SquadJoinRequestsPending
		{
			get;
			set;
		}

		void Init();

		void SortSquads();

		/// <summary>
		/// Declared as a begin, per-notification, end trio of calls.
		/// </summary>
		void HandleSquadNotifsBegin();

		void HandleSquadNotif(SquadNotif notif);

		void HandleSquadNotifsEnd();

		void SetSquadNotifsStartingTime();

		bool IsUnderDonationLimitForRequest(string requestId);

		int GetRemainingDonationCount(string requestID);

		/// <summary>
		/// Takes both callbacks and a flag for whether the squad is the user's own.
		/// </summary>
		void PullSquadDetails(OnSuccessCallback onSuccessCallback, OnFailureCallback onFailureCallback, string squadID, bool usersSquad);

		Squad GetOrCreateSquad(string squadID);

		Squad GetSquadByID(string squadID);

		void UpdateSquadNotificationDelay(bool isOpen);

		void SendGetNotifsRequest(bool sync);

		void EnsureDetailsPulled();

		void UpdateFeaturedSquads(SquadsDetailCallBack detailsReadyCB);

		void DoneUpdatingFeaturedSquads();

		void RegisterTroopRequestUpdateEvent(TroopRequestCostUpdate updateCB);

		void UnRegisterTroopRequestUpdateEvent(TroopRequestCostUpdate updateCB);

		int GetTimeLeftForNextRequest();

		int GetCrystalCostOnSpeedUp();

		bool CanSendFreeTroopRequest();

		void OpenTroopRequestUI();

		bool IsSquadInviteDataReady();

		void RegisterSquadInviteDataReadyCallback(Action callback);

		void RemoveSquadInvite(SquadInvite invite);

		void OnSquadInitiation();

		void OnSquadTermination(string message);

		SmartEntity GetSquadBuilding();

		void UpdateTroopRequestTimestamp();

		void SendShareReplay(string replayText, BattleEntry entry);

		/// <summary>
		/// Takes a payment skip flag, the message text, a capacity, the chosen building entity and
		/// an Action for when the request is sent.
		/// </summary>
		void SendTroopRequest(bool skipPayment, string requestText, int capacity, Entity selectedBuilding, Action onRequestSent);

		/// <summary>
		/// Troops to donate are keyed by string, each with an int count.
		/// </summary>
		void DonateTroops(Dictionary<string, int> troopsToDonate, string recipientId);

		void SendShareVideo(string replayText, string videoId);

		/// <summary>
		/// Returns an EatResponse for the given EventId and cookie.
		/// </summary>
		EatResponse OnEvent(EventId id, object cookie);
	}
}
