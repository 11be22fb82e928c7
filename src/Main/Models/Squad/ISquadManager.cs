/*
 * Declares the squad-management contract: squad lists and donated-troop state as settable
 * properties, and events for featured details, the current squad and troop-request cost changes.
 * It also declares operations for pulling squad details, handling squad notifications, troop
 * requests and donations, and opening squad screens. Detail pulls report back through the success
 * and failure delegates aliased from SquadCommandHandler rather than through return values.
 */
using System.Collections.Generic;
using Net.RichardLord.Ash.Core;
using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Main.Models.Squad.SquadEntities;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Main.Utils.Events;
using StaRTS.Utils;
using OnFailureCallback = StaRTS.Main.Models.Commands.Squad.SquadCommandHandler.OnFailureCallback;
using OnSuccessCallback = StaRTS.Main.Models.Commands.Squad.SquadCommandHandler.OnSuccessCallback;

namespace StaRTS.Main.Models.Squad
{
	/// <summary>
	/// Parameterless ready signal, shared by two events and by the callbacks of the two check
	/// methods.
	/// </summary>
	public delegate void SquadsDetailCallBack();

	/// <summary>
	/// Same (uint, object) id-and-cookie shape as GetSquadNotification.
	/// </summary>
	public delegate void TroopRequestCostUpdate(uint id, object cookie);

	public interface ISquadManager
	{
		event SquadsDetailCallBack FeaturedDetailsDelegate;

		event SquadsDetailCallBack CurrentSquadDelegate;

		event TroopRequestCostUpdate TroopRequestCostUpdateEvent;

		List<SquadEntity> FullSquadList { get; set; }

		List<SquadEntity> FeaturedSquadList { get; set; }

		List<SquadEntity> SearchedSquadList { get; set; }

		List<TroopDonateVO> SquadTroops { get; set; }

		int SquadTroopsCount { get; set; }

		void Init();

		/// <summary>
		/// The count comes back through troopsCount, not as a return value.
		/// </summary>
		void UpdateSquadTroopCount(List<TroopDonateVO> troopsList, out int troopsCount);

		bool AddSquadNotificationEntity(SquadNotificationEntity sne, bool canReloadAndSort);

		void UpdatedLastNotifTimestamp();

		SquadNotificationEntity CreateTroopRequestNotif(string msg, int capacity);

		void SetSquadNotifsStartingTime(uint setTime, bool subtractOffset);

		void UpdateTroopRequestDict(SquadNotificationEntity sne);

		void TroopSentToUser(string requestID);

		bool CanSendTroopsToUser(string recipientID);

		int GetRemainingPerUserTroopDonations(string requestID);

		/// <summary>
		/// usersSquad marks whether squadID is the player's own squad; the result arrives through
		/// the callbacks.
		/// </summary>
		void PullSquadDetails(OnSuccessCallback onSuccessCallback, OnFailureCallback onFailureCallback, string squadID, bool usersSquad);

		SquadEntity SetDetailsByID(string squadID, SquadEntity entity);

		SquadEntity GetSquadByID(string squadID);

		SquadEntity GetSquadByName(string squadName);

		void GetSquadNotification(uint id, object cookie);

		void UpdateSquadNotificationDelay(bool isOpen);

		void RemoveLastTroopRequest(SquadNotificationEntity squadNotifEntity);

		void UpdateNotificationDetails(SquadNotificationEntity squadNotifEntity);

		void OpenSquadPanel();

		void OpenSquadBuildingInfoScreen(Entity selectedBuilding);

		void PullFeaturedSquadsDetails();

		void SquadReadyCheckAndGetSquadNotifs(SquadsDetailCallBack detailsReadyCB);

		void FeaturedDetailsCheck(SquadsDetailCallBack detailsReadyCB);

		/// <summary>
		/// Adds and removes handlers for TroopRequestCostUpdateEvent by delegate.
		/// </summary>
		void RegisterTroopRequestUpdateEvent(TroopRequestCostUpdate updateCB);

		void UnRegisterTroopRequestUpdateEvent(TroopRequestCostUpdate updateCB);

		int GetTimeLeftForNextRequest();

		int GetCrystalCostOnSpeedUp();

		bool CanSendTroopRequest();

		bool SquadTroopCapacityFull(BuildingTypeVO buildingInfo);

		void SendTroopRequest();

		/// <summary>
		/// Returning EatResponse lets an implementation take part in event dispatch by EventId.
		/// </summary>
		EatResponse OnEvent(EventId id, object cookie);
	}
}
