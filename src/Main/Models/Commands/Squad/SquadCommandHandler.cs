using StaRTS.Externals.BI;
using StaRTS.Externals.Manimal;
using StaRTS.Externals.Manimal.TransferObjects.Request;
using StaRTS.Externals.Manimal.TransferObjects.Response;
using StaRTS.Main.Controllers;
using StaRTS.Main.Models.Commands.Squad.Requests;
using StaRTS.Main.Models.Commands.Squad.Responses;
using StaRTS.Main.Models.Leaderboard;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Models.Player.Misc;
using StaRTS.Main.Models.Squad;
using StaRTS.Main.Models.Squad.SquadEntities;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Main.Utils;
using StaRTS.Main.Views.UX.Screens;
using StaRTS.Utils;
using StaRTS.Utils.Core;
using StaRTS.Utils.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StaRTS.Main.Models.Commands.Squad
{
	public static class SquadCommandHandler
	{
		private const string TWO_VAR_STR = "{0}|{1}";

		private const string THREE_VAR_STR = "{0}|{1}|{2}";

		private const string FOUR_VAR_STR = "{0}|{1}|{2}|{3}";

		private const uint STATUS_CODE_ALREADY_IN_A_GUILD = 20000u;

		private const uint STATUS_CODE_GUILD_IS_FULL = 20002u;

		private const uint STATUS_CODE_GUILD_NOT_OPEN_ENROLLMENT = 20003u;

		private const uint STATUS_CODE_GUILD_SCORE_REQ_NOT_MET = 20004u;

		private const uint STATUS_CODE_GUILD_WRONG_FACTION = 20005u;

		private const uint STATUS_CODE_GUILD_NAME_TAKEN = 20001u;

		private const uint STATUS_CODE_NOT_IN_GUILD = 20006u;

		private const uint STATUS_CODE_CAN_ONLY_DONATE_TROOPS = 20018u;

		private const uint STATUS_CODE_NOT_ENOUGH_GUILD_TROOP_CAPACITY = 20019u;

		private const uint STATUS_CODE_CANNOT_DEDUCT_NEGATIVE_AMOUNT = 20016u;

		private const uint STATUS_CODE_NOT_IN_SAME_GUILD = 20015u;

		private const string STRING_ALREADY_IN_A_GUILD = "ALREADY_IN_A_GUILD";

		private const string STRING_GUILD_IS_FULL = "GUILD_IS_FULL";

		private const string STRING_GUILD_NOT_OPEN_ENROLLMENT = "GUILD_IS_NOT_OPEN_ENROLLMENT";

		private const string STRING_GUILD_SCORE_REQ_NOT_MET = "GUILD_SCORE_REQUIREMENT_NOT_MET";

		private const string STRING_GUILD_WRONG_FACTION = "IN_WRONG_FACTION";

		private const string STRING_GUILD_NAME_TAKEN = "GUILD_NAME_ALREADY_TAKEN";

		private const string STRING_NOT_IN_GUILD = "NOT_IN_GUILD";

		private const string STRING_CAN_ONLY_DONATE_TROOPS = "CAN_ONLY_DONATE_TROOPS";

		private const string STRING_NOT_ENOUGH_GUILD_TROOP_CAPACITY = "NOT_ENOUGH_GUILD_TROOP_CAPACITY";

		private const string STRING_CANNOT_DEDUCT_NEGATIVE_AMOUNT = "CANNOT_DEDUCT_NEGATIVE_AMOUNTS";

		private const string STRING_NOT_IN_SAME_GUILD = "NOT_IN_SAME_GUILD";

		/// <summary>
		/// Gets the parsed response and the request cookie; the one success callback of all squad callers.
		/// </summary>
		public delegate void OnSuccessCallback(AbstractResponse response, object cookie);

		/// <summary>
		/// Gets the failure status and the cookie passed with the request.
		/// </summary>
		public delegate void OnFailureCallback(uint status, object cookie);

		public static event OnSuccessCallback JoinSuccessEvent;

		public static event OnSuccessCallback ApplySuccessEvent;

		public static event OnSuccessCallback AcceptRequestSuccessEvent;

		public static event OnSuccessCallback RejectRequestSuccessEvent;

		public static event OnSuccessCallback EditSuccessEvent;

		public static event OnSuccessCallback CreateSuccessEvent;

		public static event OnSuccessCallback DetailsSuccessEvent;

		public static event OnSuccessCallback PublicDetailsSuccessEvent;

		public static event OnSuccessCallback FeaturedSuccessEvent;

		public static event OnSuccessCallback SearchSuccessEvent;

		public static event OnSuccessCallback NotifsSuccessEvent;

		public static event OnSuccessCallback PromoteSuccessEvent;

		public static event OnSuccessCallback DemoteSuccessEvent;

		public static event OnSuccessCallback LeaveSuccessEvent;

		public static event OnSuccessCallback ReplaySuccessEvent;

		public static event OnSuccessCallback RemoveSuccessEvent;

		public static event OnSuccessCallback TroopDonateSuccessEvent;

		public static event OnSuccessCallback TroopRequestSuccessEvent;

		public static event OnFailureCallback JoinFailEvent;

		public static event OnFailureCallback ApplyFailEvent;

		public static event OnFailureCallback AcceptRequestFailEvent;

		public static event OnFailureCallback RejectRequestFailEvent;

		public static event OnFailureCallback EditFailEvent;

		public static event OnFailureCallback CreateFailEvent;

		public static event OnFailureCallback DetailsFailEvent;

		public static event OnFailureCallback PublicDetailsFailEvent;

		public static event OnFailureCallback FeaturedFailEvent;

		public static event OnFailureCallback SearchFailEvent;

		public static event OnFailureCallback NotifsFailEvent;

		public static event OnFailureCallback PromoteFailEvent;

		public static event OnFailureCallback DemoteFailEvent;

		public static event OnFailureCallback LeaveFailEvent;

		public static event OnFailureCallback ReplayFailEvent;

		public static event OnFailureCallback RemoveFailEvent;

		public static event OnFailureCallback TroopDonateFailEvent;

		public static event OnFailureCallback TroopRequestFailEvent;

		/* ----------  Joining a Squad section  ---------- */

		/// <summary>
		/// Called from external places to join a squad; adds the provided events
		/// to our dispatcher for joining a squad. Also triggers the command for joining.
		/// It is recommended the external code remove any added events here if done with them.
		/// Example: 
		///		SquadCommandHandler.RemoveDelegates(MyCallback, MyFailure, CommandType.Join);
		/// </summary>
		/// <param name="onSuccessCallback"> Called with the squad details upon success.</param>
		/// <param name="onFailureCallback"> Called with status code upon failure.</param>
		/// <param name="squadID"> Unique id of squad we are wanting to join.</param>
		public static void JoinSquad(OnSuccessCallback onSuccessCallback, OnFailureCallback onFailureCallback, string squadID)
		{
			// The handlers are added to a static event and are never removed here. Every later
			// join response, including one from another caller's request, also reaches them until
			// RemoveDelegates is called. Subscribing the same handler twice makes it fire twice.
			JoinSuccessEvent += onSuccessCallback;
			JoinFailEvent += onFailureCallback;
			JoinSquadCommand joinCmd = new JoinSquadCommand(new SquadIDRequest()
			{
				SquadId = squadID,
				PlayerId = Service.Get<CurrentPlayer>().PlayerId
			});
			// The private dispatcher is what receives the server reply. It forwards the reply to
			// the public event, so all subscribers hear every join result, not only the caller
			// that started it.
			joinCmd.AddSuccessCallback(new AbstractCommand<SquadIDRequest, SquadDetailsResponse>.OnSuccessCallback(OnJoinSuccess));
			joinCmd.AddFailureCallback(new AbstractCommand<SquadIDRequest, SquadDetailsResponse>.OnFailureCallback(OnJoinFailure));
			// Sync is used here, while PullSquadNotifs uses Enqueue. The other squad commands
			// below also go through Sync.
			Service.Get<ServerAPI>().Sync(joinCmd);
		}

		/// <summary>
		/// Triggered after a successful response from joining a squad. Also triggers the event
		/// set in the initiating joining of squad. Also notifies the leaderboard controller.
		/// </summary>
		/// <param name="response"> Response containing the squad details (just joined) from the server.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnJoinSuccess(AbstractResponse response, object cookie)
		{
			// Testing for null before invoking prevents a NullReferenceException when no one has
			// subscribed or every handler has been removed.
			if (SquadCommandHandler.JoinSuccessEvent != null)
			{
				SquadCommandHandler.JoinSuccessEvent(response, cookie);
			}
			// The leaderboard is told about the join after the listeners have run. If a listener
			// throws, this notification is skipped.
			Service.Get<LeaderboardController>().OnSquadJoined();
		}

		/// <summary>
		/// Triggered after a failure from joining a squad. Also triggers the event
		/// set in the initiating joining of squad.
		/// </summary>
		/// <param name="status"> Response status code from the server.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnJoinFailure(uint status, object cookie)
		{
			if (SquadCommandHandler.JoinFailEvent != null)
			{
				SquadCommandHandler.JoinFailEvent(status, cookie);
			}
		}

		/* ----------  Applying to a Squad section  ---------- */

		/// <summary>
		/// Called externally to apply to a squad. Adds the provided
		/// handler methods to our dispatcher when applying to a squad. Also triggers the command to apply.
		/// It is recommended the external code remove any added events here if done with them.
		/// Example: 
		///		SquadCommandHandler.RemoveDelegates(MyCallback, MyFailure, CommandType.Apply);
		/// </summary>
		/// <param name="onSuccessCallback"> Called after a successful apply to squad.</param>
		/// <param name="onFailureCallback"> Called after a failure from apply to squad.</param>
		/// <param name="squad"> Squad entity we wish to apply to..</param>
		/// <param name="requestText"> Text being sent to the squad when applying.</param>
		public static void ApplyToSquad(OnSuccessCallback onSuccessCallback, OnFailureCallback onFailureCallback, SquadEntity squad, string requestText, string sourceLocation)
		{
			// The events accumulate handlers across calls in the same way as for joining, so
			// callers should detach with CommandType.Apply.
			SquadCommandHandler.ApplySuccessEvent += onSuccessCallback;
			SquadCommandHandler.ApplyFailEvent += onFailureCallback;
			ApplyToSquadCommand applyToSquadCmd = new ApplyToSquadCommand(new ApplyToSquadRequest()
			{
				SquadId = squad.SquadID,
				PlayerId = Service.Get<CurrentPlayer>().PlayerId,
				Message = WWW.EscapeURL(requestText)
			});
			// The squad entity is attached to the command as its context. It is not part of the
			// request that is sent.
			applyToSquadCmd.Context = squad;
			applyToSquadCmd.AddSuccessCallback(new AbstractCommand<ApplyToSquadRequest, DefaultResponse>.OnSuccessCallback(OnApplySuccess));
			applyToSquadCmd.AddFailureCallback(new AbstractCommand<ApplyToSquadRequest, DefaultResponse>.OnFailureCallback(OnApplyFailure));
			Service.Get<ServerAPI>().Sync(applyToSquadCmd);
		}

		/// <summary>
		/// Triggered after a successful response from applying to a squad, also triggers the event
		/// set in the initiating applying to squad.
		/// </summary>
		/// <param name="response"> response indicating the success.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnApplySuccess(AbstractResponse response, object cookie)
		{
			if (SquadCommandHandler.ApplySuccessEvent != null)
			{
				SquadCommandHandler.ApplySuccessEvent(response, cookie);
			}
		}

		/// <summary>
		/// Triggered after a failure from applying to a squad. also triggers the event
		/// set in the initiating applying to squad.
		/// </summary>
		/// <param name="status"> Response status code from the server.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnApplyFailure(uint status, object cookie)
		{
			if (SquadCommandHandler.ApplyFailEvent != null)
			{
				SquadCommandHandler.ApplyFailEvent(status, cookie);
			}
		}

		/* ----------  Creating a Squad section  ---------- */

		/// <summary>
		/// Called externally to create a squad; when creating a squad, not a single handler for success or failure required, Adds the 
		/// provided events to our dispatch and calls the command to create a squad.
		/// It is recommended the external code remove any added events here if done with them.
		/// Example: 
		///		SquadCommandHandler.RemoveDelegates(MyCallback, MyFailure, CommandType.Create);
		/// </summary>
		/// <param name="onSuccessCallback"> success handled here.</param>
		/// <param name="onFailureCallback"> failure handled here.</param>
		/// <param name="openSquad"> Is squad a enrollment style, passed to server for their own interpretation of style.</param>
		/// <param name="minTrophy"> The required number of trophies to join our squad.</param>
		/// <param name="icon"> Unique identifier to our squad icon.</param>
		/// <param name="squadName"> Name of our squad.</param>
		/// <param name="squadDesc"> Description of out squad.</param>
		public static void CreateSquad(OnSuccessCallback onSuccessCallback, OnFailureCallback onFailureCallback, bool openSquad, string minTrophy, string icon, string squadName, string squadDesc)
		{
			// Only the description is escaped. The squad name is passed on as it stands.
			squadDesc = WWW.EscapeURL(squadDesc);
			SquadCommandHandler.CreateSuccessEvent += onSuccessCallback;
			SquadCommandHandler.CreateFailEvent += onFailureCallback;
			// Convert.ToInt32 throws a FormatException on non-numeric text and an
			// OverflowException for values outside the int range, before any request is sent. By
			// then the handlers have already been subscribed. A null string becomes 0.
			CreateSquadCommand createCmd = new CreateSquadCommand(new CreateSquadRequest(squadName, squadDesc, icon, Convert.ToInt32(minTrophy), openSquad)
			{
				PlayerId = Service.Get<CurrentPlayer>().PlayerId
			});
			createCmd.AddSuccessCallback(new AbstractCommand<CreateSquadRequest, SquadDetailsResponse>.OnSuccessCallback(OnCreateSuccess));
			createCmd.AddFailureCallback(new AbstractCommand<CreateSquadRequest, SquadDetailsResponse>.OnFailureCallback(OnCreateFailure));
			Service.Get<ServerAPI>().Sync(createCmd);
		}

		/// <summary>
		/// Successful response when creating a squad. Triggers any events
		/// subscribed at the time of the command being fired.
		/// </summary>
		/// <param name="response"> Response from upon success.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnCreateSuccess(AbstractResponse response, object cookie)
		{
			if (SquadCommandHandler.CreateSuccessEvent != null)
			{
				SquadCommandHandler.CreateSuccessEvent(response, cookie);
			}
		}

		/// <summary>
		/// Triggered after a failure from creating a squad. also triggers the event
		/// set in the initiating creating squad.
		/// </summary>
		/// <param name="status"> Response status code from the server.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnCreateFailure(uint status, object cookie)
		{
			if (SquadCommandHandler.CreateFailEvent != null)
			{
				SquadCommandHandler.CreateFailEvent(status, cookie);
			}
		}

		/* ----------  Editing a Squad section  ---------- */
		
		/// <summary>
		/// Called externally to edit squad; when editing a squad, not a single handler for success or failure required, Adds the 
		/// provided events to our dispatch and calls the command to edit a squad.
		/// It is recommended the external code remove any added events here if done with them.
		/// Example: 
		///		SquadCommandHandler.RemoveDelegates(MyCallback, MyFailure, CommandType.Edit);
		/// </summary>
		/// <param name="onSuccessCallback"> success handled here.</param>
		/// <param name="onFailureCallback"> failure handled here.</param>
		/// <param name="openSquad"> Is squad a enrollment style, passed to server for their own interpretation of style.</param>
		/// <param name="minTrophy"> The required number of trophies to join our squad.</param>
		/// <param name="icon"> Unique identifier to our squad icon.</param>
		/// <param name="squadDesc"> Description of out squad.</param>
		public static void EditSquad(OnSuccessCallback onSuccessCallback, OnFailureCallback onFailureCallback, bool openSquad, string minTrophy, string icon, string squadDesc)
		{
			// As with creation, the description is escaped and the other fields are sent
			// unchanged.
			squadDesc = WWW.EscapeURL(squadDesc);
			SquadCommandHandler.EditSuccessEvent += onSuccessCallback;
			SquadCommandHandler.EditFailEvent += onFailureCallback;
			EditSquadCommand editCmd = new EditSquadCommand(new EditSquadRequest()
			{
				Desc = squadDesc,
				Icon = icon,
				OpenSquad = openSquad,
				MinTrophy = Convert.ToInt32(minTrophy),
				PlayerId = Service.Get<CurrentPlayer>().PlayerId
			});
			editCmd.AddSuccessCallback(new AbstractCommand<EditSquadRequest, DefaultResponse>.OnSuccessCallback(OnEditSuccess));
			editCmd.AddFailureCallback(new AbstractCommand<EditSquadRequest, DefaultResponse>.OnFailureCallback(OnEditFailure));
			Service.Get<ServerAPI>().Sync(editCmd);
		}

		/// <summary>
		/// Successful response when editing a squad. Triggers any events
		/// subscribed at the time of the command being fired.
		/// </summary>
		/// <param name="response"> Response from upon success.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnEditSuccess(AbstractResponse response, object cookie)
		{
			if (SquadCommandHandler.EditSuccessEvent != null)
			{
				SquadCommandHandler.EditSuccessEvent(response, cookie);
			}
		}

		/// <summary>
		/// Triggered after a failure from editing a squad. also triggers the event
		/// set in the initiating editing squad.
		/// </summary>
		/// <param name="status"> Response status code from the server.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnEditFailure(uint status, object cookie)
		{
			if (SquadCommandHandler.EditFailEvent != null)
			{
				SquadCommandHandler.EditFailEvent(status, cookie);
			}
		}

		/* ----------  Getting Squad Details section  ---------- */

		/// <summary>
		/// Triggers the command to get the current user's squad details. Subscribes the provided
		/// events to our dispatchers and triggers the command to get the current squad details.
		/// It is recommended the external code remove any added events here if done with them.
		/// Example: 
		///		SquadCommandHandler.RemoveDelegates(MyCallback, MyFailure, CommandType.Details);
		/// </summary>
		/// <param name="onSuccessCallback"> for success handled here with the squad details.</param>
		/// <param name="onFailureCallback">for failure handled here with status code.</param>
		public static void GetSquadDetails(OnSuccessCallback onSuccessCallback, OnFailureCallback onFailureCallback)
		{
			SquadCommandHandler.DetailsSuccessEvent += onSuccessCallback;
			SquadCommandHandler.DetailsFailEvent += onFailureCallback;
			// The request carries only the current player's id. The server works out which squad
			// that player belongs to.
			GetSquadCommand getSquadCmd = new GetSquadCommand(new PlayerIdRequest
			{
				PlayerId = Service.Get<CurrentPlayer>().PlayerId
			});
			getSquadCmd.AddSuccessCallback(new AbstractCommand<PlayerIdRequest, SquadDetailsResponse>.OnSuccessCallback(OnDetailsSuccess));
			getSquadCmd.AddFailureCallback(new AbstractCommand<PlayerIdRequest, SquadDetailsResponse>.OnFailureCallback(OnDetailsFailure));
			Service.Get<ServerAPI>().Sync(getSquadCmd);
		}

		/// <summary>
		/// Triggered after a successful response from getting a squad details. also triggers the event
		/// set in the initiating getting squad details.
		/// </summary>
		/// <param name="response"> Response from the server, includes squad details.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnDetailsSuccess(AbstractResponse response, object cookie)
		{
			if (SquadCommandHandler.DetailsSuccessEvent != null)
			{
				SquadCommandHandler.DetailsSuccessEvent(response, cookie);
			}
		}

		/// <summary>
		/// Triggered after a failure from getting a squad details. also triggers the event
		/// set in the initiating getting squad details.
		/// </summary>
		/// <param name="status"> Response status code from the server.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnDetailsFailure(uint status, object cookie)
		{
			if (SquadCommandHandler.DetailsFailEvent != null)
			{
				SquadCommandHandler.DetailsFailEvent(status, cookie);
			}
		}

		/// <summary>
		/// Triggers the command to get a squad's public information. Subscribes the provided
		/// events when called and triggers the command with provided squad Id.
		/// It is recommended the external code remove any added events here if done with them.
		/// Example: 
		///		SquadCommandHandler.RemoveDelegates(MyCallback, MyFailure, CommandType.PublicDetails);
		/// </summary>
		/// <param name="onSuccessCallback"> Event triggered up success for squad details.</param>
		/// <param name="onFailureCallback"> Event triggered upon failure for squad details.</param>
		/// <param name="squadID"> Id of the squad for which we wish to recieve its details.</param>
		public static void GetPublicSquadDetails(OnSuccessCallback onSuccessCallback, OnFailureCallback onFailureCallback, string squadID)
		{
			SquadCommandHandler.PublicDetailsSuccessEvent += onSuccessCallback;
			SquadCommandHandler.PublicDetailsFailEvent += onFailureCallback;
			// Any squad id can be given here. The current player's id is sent along with it.
			GetPublicSquadCommand getPublicCmd = new GetPublicSquadCommand(new SquadIDRequest
			{
				PlayerId = Service.Get<CurrentPlayer>().PlayerId,
				SquadId = squadID
			});
			getPublicCmd.AddSuccessCallback(new AbstractCommand<SquadIDRequest, SquadDetailsResponse>.OnSuccessCallback(OnPublicDetailsSuccess));
			getPublicCmd.AddFailureCallback(new AbstractCommand<SquadIDRequest, SquadDetailsResponse>.OnFailureCallback(OnPublicDetailsFailure));
			Service.Get<ServerAPI>().Sync(getPublicCmd);
		}

		/// <summary>
		/// Triggered after a successful response from getting public squad details. Also triggers the event
		/// set in the initiating getting squad details.
		/// </summary>
		/// <param name="response"> Response from the server, includes squad details.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnPublicDetailsSuccess(AbstractResponse response, object cookie)
		{
			if (SquadCommandHandler.PublicDetailsSuccessEvent != null)
			{
				SquadCommandHandler.PublicDetailsSuccessEvent(response, cookie);
			}
		}

		/// <summary>
		/// Triggered after a failure from getting public squad details. Also triggers the event
		/// set in the initiating getting squad details.
		/// </summary>
		/// <param name="status"> Response status code from the server.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnPublicDetailsFailure(uint status, object cookie)
		{
			if (SquadCommandHandler.PublicDetailsFailEvent != null)
			{
				SquadCommandHandler.PublicDetailsFailEvent(status, cookie);
			}
		}

		/// <summary>
		/// Triggers the command to get the featured squads. subscribes provided events
		/// when called and triggers the command.
		/// It is recommended the external code remove any added events here if done with them.
		/// Example: 
		///		SquadCommandHandler.RemoveDelegates(MyCallback, MyFailure, CommandType.Featured);
		/// </summary>
		/// <param name="onSuccessCallback"> Handles response of a successful retrieval of squads.</param>
		/// <param name="onFailureCallback"> Handles response of a failure to retrieve squads.</param>
		public static void GetFeaturedSquadsDetails(OnSuccessCallback onSuccessCallback, OnFailureCallback onFailureCallback)
		{
			SquadCommandHandler.FeaturedSuccessEvent += onSuccessCallback;
			SquadCommandHandler.FeaturedFailEvent += onFailureCallback;
			// Featured squads and name search both return a FeaturedSquadsResponse, so a listener
			// can handle either result with one parser.
			GetFeaturedSquadsCommand getFeaturedCmd = new GetFeaturedSquadsCommand(new PlayerIdRequest
			{
				PlayerId = Service.Get<CurrentPlayer>().PlayerId
			});
			getFeaturedCmd.AddSuccessCallback(new AbstractCommand<PlayerIdRequest, FeaturedSquadsResponse>.OnSuccessCallback(OnFeaturedSuccess));
			getFeaturedCmd.AddFailureCallback(new AbstractCommand<PlayerIdRequest, FeaturedSquadsResponse>.OnFailureCallback(OnFeaturedFailure));
			Service.Get<ServerAPI>().Sync(getFeaturedCmd);
		}

		/// <summary>
		/// Triggered after a successful response from getting featured squads. also triggers the event
		/// set in the initiating getting featured squads.
		/// </summary>
		/// <param name="response"> Response from the server, including a list of featured squads.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnFeaturedSuccess(AbstractResponse response, object cookie)
		{
			if (SquadCommandHandler.FeaturedSuccessEvent != null)
			{
				SquadCommandHandler.FeaturedSuccessEvent(response, cookie);
			}
		}

		/// <summary>
		/// Triggered after a failure from getting featured squads. also triggers the event
		/// set in the initiating getting featured squads.
		/// </summary>
		/// <param name="status"> Response status code from the server.</param>
		/// <param name="cookie">Sent when called, can be null.</param>
		private static void OnFeaturedFailure(uint status, object cookie)
		{
			if (SquadCommandHandler.FeaturedFailEvent != null)
			{
				SquadCommandHandler.FeaturedFailEvent(status, cookie);
			}
		}

		/// <summary>
		/// Triggers the command to search squads by name. Subscribes provided events.
		/// It is recommended the external code remove any added events here if done with them.
		/// Example: 
		///		SquadCommandHandler.RemoveDelegates(MyCallback, MyFailure, CommandType.Search);
		/// </summary>
		/// <param name="onSuccessCallback"> Event handled upon success from search by name.</param>
		/// <param name="onFailureCallback"> Event handled upon failure from search by name.</param>
		/// <param name="searchStr"> String of characters search by for same squad name in database.</param>
		public static void SearchSquadByName(OnSuccessCallback onSuccessCallback, OnFailureCallback onFailureCallback, string searchStr)
		{
			SquadCommandHandler.SearchSuccessEvent += onSuccessCallback;
			SquadCommandHandler.SearchFailEvent += onFailureCallback;
			// The search term is not escaped here, unlike the player messages in other requests.
			SearchSquadsByNameCommand searchCommand = new SearchSquadsByNameCommand(new SearchSquadsByNameRequest
			{
				PlayerId = Service.Get<CurrentPlayer>().PlayerId,
				SearchTerm = searchStr
			});
			searchCommand.AddSuccessCallback(new AbstractCommand<SearchSquadsByNameRequest, FeaturedSquadsResponse>.OnSuccessCallback(OnSearchSuccess));
			searchCommand.AddFailureCallback(new AbstractCommand<SearchSquadsByNameRequest, FeaturedSquadsResponse>.OnFailureCallback(OnSearchFailure));
			Service.Get<ServerAPI>().Sync(searchCommand);
		}

		/// <summary>
		/// Triggered after a successful response from searching squads by name. Also triggers the event
		/// set in the initiating searching squads by name.
		/// </summary>
		/// <param name="response"> Response from the server with matching squads by name.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnSearchSuccess(AbstractResponse response, object cookie)
		{
			if (SquadCommandHandler.SearchSuccessEvent != null)
			{
				SquadCommandHandler.SearchSuccessEvent(response, cookie);
			}
		}

		/// <summary>
		/// Triggered after a failure from searching squads by name. Also triggers the event
		/// set in the initiating searching squads by name.
		/// </summary>
		/// <param name="status"> Response status code from the server.</param>
		/// <param name="cookie">Sent when called, can be null.</param>
		private static void OnSearchFailure(uint status, object cookie)
		{
			if (SquadCommandHandler.SearchFailEvent != null)
			{
				SquadCommandHandler.SearchFailEvent(status, cookie);
			}
		}

		/* ----------  Getting Notifications for a Squad section  ---------- */

		/// <summary>
		/// Triggers the comand to pull squad notifications. Subscribes provided events.
		/// It is recommended the external code remove any added events here if done with them.
		/// Example: 
		///		SquadCommandHandler.RemoveDelegates(MyCallback, MyFailure, CommandType.Notifs);
		/// </summary>
		/// <param name="onSuccessCallback"> Handles a successful response subscribed events.</param>
		/// <param name="onFailureCallback"> Handles a failure response with subscribed events.</param>
		/// <param name="timeToPullFrom"> Time to tell server what time you have notifications until.</param>
		/// <param name="isFirstResponse"> Tells the command whether this is the first pull.</param>
		public static void PullSquadNotifs(OnSuccessCallback onSuccessCallback, OnFailureCallback onFailureCallback, uint timeToPullFrom, bool isFirstResponse)
		{
			SquadCommandHandler.NotifsSuccessEvent += onSuccessCallback;
			SquadCommandHandler.NotifsFailEvent += onFailureCallback;
			// isFirstResponse goes to the command constructor, not into the request body.
			GetSquadNotifsCommand getNotifsCmd = new GetSquadNotifsCommand(new GetSquadNotifsRequest
			{
				PlayerId = Service.Get<CurrentPlayer>().PlayerId,
				Since = timeToPullFrom,
				BattleVersion = "6.0"
			}, isFirstResponse);
			getNotifsCmd.AddSuccessCallback(new AbstractCommand<GetSquadNotifsRequest, SquadNotificationsResponse>.OnSuccessCallback(OnNotifsSuccess));
			getNotifsCmd.AddFailureCallback(new AbstractCommand<GetSquadNotifsRequest, SquadNotificationsResponse>.OnFailureCallback(OnNotifsFailure));
			// Enqueue is used instead of Sync, so this pull is queued rather than sent immediately
			// like the other squad commands.
			Service.Get<ServerAPI>().Enqueue(getNotifsCmd);
		}

		/// <summary>
		/// Triggered after a successful response from getting squad notifications. Also Triggers
		/// the event set in the initiating getting squad notifications.
		/// </summary>
		/// <param name="response"> Response from the server including squad notifications.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnNotifsSuccess(AbstractResponse response, object cookie)
		{
			if (SquadCommandHandler.NotifsSuccessEvent != null)
			{
				SquadCommandHandler.NotifsSuccessEvent(response, cookie);
			}
		}

		/// <summary>
		/// Triggered after a failure from getting squads notifications. Also Triggers
		/// the event set in the initiating getting squad notifications.
		/// </summary>
		/// <param name="status"> Response status code from the server.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnNotifsFailure(uint status, object cookie)
		{
			if (SquadCommandHandler.NotifsFailEvent != null)
			{
				SquadCommandHandler.NotifsFailEvent(status, cookie);
			}
		}

		/* ----------  Leaving a Squad section  ---------- */

		/// <summary>
		/// Triggers the command to leave the current squad for the current player.
		/// It is recommended the external code remove any added events here if done with them.
		/// Example: 
		///		SquadCommandHandler.RemoveDelegates(MyCallback, MyFailure, CommandType.Leave);
		/// </summary>
		/// <param name="onSuccessCallback"> Handles successful response of leaving a squad.</param>
		/// <param name="onFailureCallback"> Handles a failure of attempting to leaving a squad.</param>
		public static void LeaveSquad(OnSuccessCallback onSuccessCallback, OnFailureCallback onFailureCallback)
		{
			SquadCommandHandler.LeaveSuccessEvent += onSuccessCallback;
			SquadCommandHandler.LeaveFailEvent += onFailureCallback;
			LeaveSquadCommand leaveCmd = new LeaveSquadCommand(new PlayerIdRequest
			{
				PlayerId = Service.Get<CurrentPlayer>().PlayerId
			});
			leaveCmd.AddSuccessCallback(new AbstractCommand<PlayerIdRequest, DefaultResponse>.OnSuccessCallback(OnLeaveSuccess));
			leaveCmd.AddFailureCallback(new AbstractCommand<PlayerIdRequest, DefaultResponse>.OnFailureCallback(OnLeaveFailure));
			Service.Get<ServerAPI>().Sync(leaveCmd);
		}

		/// <summary>
		/// Triggered after a successful response from leaving a squad. also triggers the event
		/// set in the initiating leaving squad.
		/// </summary>
		/// <param name="response"> Response indicating a successful response from leave squad.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnLeaveSuccess(AbstractResponse response, object cookie)
		{
			if (SquadCommandHandler.LeaveSuccessEvent != null)
			{
				SquadCommandHandler.LeaveSuccessEvent(response, cookie);
			}
			// The leaderboard is notified after the listeners run, just as it is for joining.
			Service.Get<LeaderboardController>().OnSquadLeft();
		}

		/// <summary>
		/// Triggered after a failure from leaving a squad. also triggers the event
		/// set in the initiating leaving squad.
		/// </summary>
		/// <param name="status"> Response status code from the server.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnLeaveFailure(uint status, object cookie)
		{
			if (SquadCommandHandler.LeaveFailEvent != null)
			{
				SquadCommandHandler.LeaveFailEvent(status, cookie);
			}
		}

		/* ----------  Removing Squad Member section  ---------- */

		/// <summary>
		/// Triggers the command to remove a squad member. Subscribes provided events. 
		/// It is recommended the external code remove any added events here if done with them.
		/// Example: 
		///		SquadCommandHandler.RemoveDelegates(MyCallback, MyFailure, CommandType.Remove);
		/// </summary>
		/// <param name="onSuccessCallback"> Handles a successful response of removing squad member.</param>
		/// <param name="onFailureCallback"> Handles a failure of removing squad memeber.</param>
		/// <param name="memberID"> Unique member Id, the one we wish to remove.</param>
		public static void RemoveSquadMember(OnSuccessCallback onSuccessCallback, OnFailureCallback onFailureCallback, string memberID)
		{
			SquadCommandHandler.RemoveSuccessEvent += onSuccessCallback;
			SquadCommandHandler.RemoveFailEvent += onFailureCallback;
			// The target member's id is put in the PlayerId field. The acting player's id is not
			// set in this request.
			RemoveSquadMemberCommand removeCmd = new RemoveSquadMemberCommand(new PlayerIdRequest
			{
				PlayerId = memberID
			});
			removeCmd.AddSuccessCallback(new AbstractCommand<PlayerIdRequest, DefaultResponse>.OnSuccessCallback(OnRemoveSuccess));
			removeCmd.AddFailureCallback(new AbstractCommand<PlayerIdRequest, DefaultResponse>.OnFailureCallback(OnRemoveFailure));
			Service.Get<ServerAPI>().Sync(removeCmd);
		}

		/// <summary>
		/// Triggered after a successful response from removing a squad member. Also triggers
		/// the event set in the initiating removing squad member.
		/// </summary>
		/// <param name="response"> Response indicating a successful response from remove squad member.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnRemoveSuccess(AbstractResponse response, object cookie)
		{
			if (SquadCommandHandler.RemoveSuccessEvent != null)
			{
				SquadCommandHandler.RemoveSuccessEvent(response, cookie);
			}
		}

		/// <summary>
		/// Triggered after a failure from removing a squad member. Also triggers
		/// the event set in the initiating removing squad member.
		/// </summary>
		/// <param name="status"> Response status code from the server.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnRemoveFailure(uint status, object cookie)
		{
			if (SquadCommandHandler.RemoveFailEvent != null)
			{
				SquadCommandHandler.RemoveFailEvent(status, cookie);
			}
		}

		/* ----------  Accept/Reject Squad Requests section  ---------- */
		
		/// <summary>
		/// Triggers the command to accept a squad request from possible member. Subscribes provided
		/// events. It is recommended the external code remove any added events here if done with them.
		/// Example: 
		///		SquadCommandHandler.RemoveDelegates(MyCallback, MyFailure, CommandType.AcceptRequest);
		/// </summary>
		/// <param name="onSuccessCallback"> Handles a successful response from accepting a squad request.</param>
		/// <param name="onFailureCallback"> Handles a failure of attempting to accept a squad request.</param>
		/// <param name="memberID"> Unique id of the potential member requesting to join the squad.</param>
		public static void AcceptSquadRequest(OnSuccessCallback onSuccessCallback, OnFailureCallback onFailureCallback, string memberID)
		{
			SquadCommandHandler.AcceptRequestSuccessEvent += onSuccessCallback;
			SquadCommandHandler.AcceptRequestFailEvent += onFailureCallback;
			// The applicant's id goes in PlayerId, as it does for removing a member.
			AcceptSquadRequestCommand acceptCmd = new AcceptSquadRequestCommand(new PlayerIdRequest
			{
				PlayerId = memberID
			});
			acceptCmd.AddSuccessCallback(new AbstractCommand<PlayerIdRequest, SquadMemberEntity>.OnSuccessCallback(OnAcceptSuccess));
			acceptCmd.AddFailureCallback(new AbstractCommand<PlayerIdRequest, SquadMemberEntity>.OnFailureCallback(OnAcceptFailure));
			Service.Get<ServerAPI>().Sync(acceptCmd);
			// The analytics event is logged right after the command is sent, before any response
			// arrives, so it is recorded even if the accept fails. Empty squad and source values
			// make LogSquadAction fall back to the current squad and the short message format.
			SquadCommandHandler.LogSquadAction("join_accept", string.Empty, string.Empty);
		}

		/// <summary>
		/// Triggered after a successful response from accepting a squad request. Adds the new member
		/// to the current squad and triggers the event set in the initiating accepting a squad request.
		/// </summary>
		/// <param name="newMember"> The member that was accepted into the squad.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnAcceptSuccess(SquadMemberEntity newMember, object cookie)
		{
			// The member is added to the local squad model before listeners are notified, so they
			// see the updated roster. This assumes the current player has a squad; if Squad is
			// null, this line throws.
			Service.Get<CurrentPlayer>().Squad.AddMember(newMember);
			if (SquadCommandHandler.AcceptRequestSuccessEvent != null)
			{
				// Listeners for this event receive the SquadMemberEntity rather than a wrapped
				// response object.
				SquadCommandHandler.AcceptRequestSuccessEvent(newMember, cookie);
			}
		}

		/// <summary>
		/// Triggered after a failure from accepting a squad request. Also triggers
		/// the event set in the initiating accepting squad request.
		/// </summary>
		/// <param name="status"> Response status code from the server.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnAcceptFailure(uint status, object cookie)
		{
			if (SquadCommandHandler.AcceptRequestFailEvent != null)
			{
				SquadCommandHandler.AcceptRequestFailEvent(status, cookie);
			}
		}

		/// <summary>
		/// Triggers the command to reject a squad request from a possible member. Subscribes provided
		/// events. It is recommended the external code remove any added events here if done with them.
		/// Example: 
		///		SquadCommandHandler.RemoveDelegates(MyCallback, MyFailure, CommandType.RejectRequest);
		/// </summary>
		/// <param name="onSuccessCallback"> Handles a successful response from rejecting squad member request.</param>
		/// <param name="onFailureCallback"> Handles a failure of attempting to reject a squad member request.</param>
		/// <param name="memberID"> Unique id of the potential member requesting to join the squad.</param>
		public static void RejectSquadRequest(OnSuccessCallback onSuccessCallback, OnFailureCallback onFailureCallback, string memberID)
		{
			SquadCommandHandler.RejectRequestSuccessEvent += onSuccessCallback;
			SquadCommandHandler.RejectRequestFailEvent += onFailureCallback;
			RejectSquadRequestCommand rejectCmd = new RejectSquadRequestCommand(new PlayerIdRequest
			{
				PlayerId = memberID
			});
			rejectCmd.AddSuccessCallback(new AbstractCommand<PlayerIdRequest, DefaultResponse>.OnSuccessCallback(OnRejectSuccess));
			rejectCmd.AddFailureCallback(new AbstractCommand<PlayerIdRequest, DefaultResponse>.OnFailureCallback(OnRejectFailure));
			Service.Get<ServerAPI>().Sync(rejectCmd);
		}

		/// <summary>
		/// Triggered after a successful response from rejecting a squad request. Also triggers
		/// the event set in the initiating rejecting squad request.
		/// </summary>
		/// <param name="response"> Response indicating a successful response from rejecting squad member request.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnRejectSuccess(AbstractResponse response, object cookie)
		{
			if (SquadCommandHandler.RejectRequestSuccessEvent != null)
			{
				SquadCommandHandler.RejectRequestSuccessEvent(response, cookie);
			}
		}

		/// <summary>
		/// Triggered after a failure response from rejecting a squad request. Also triggers
		/// the event set in the initiating rejecting squad request.
		/// </summary>
		/// <param name="status"> Response status code from the server.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnRejectFailure(uint status, object cookie)
		{
			if (SquadCommandHandler.RejectRequestFailEvent != null)
			{
				SquadCommandHandler.RejectRequestFailEvent(status, cookie);
			}
		}

		/* ----------  Promote/Demote Squad Member section  ---------- */

		/// <summary>
		/// Triggers the command to promote a squad member to Officer. Subscribes provided
		/// events. It is recommended the external code remove any added events here if done with them.
		/// Example: 
		///		SquadCommandHandler.RemoveDelegates(MyCallback, MyFailure, CommandType.Promote);
		/// </summary>
		/// <param name="onSuccessCallback"> Handles a successful response of promoting squad member.</param>
		/// <param name="onFailureCallback"> Handles a failure of promoting squad member to Officer.</param>
		/// <param name="memberID"> Unique id of the member being promoted.</param>
		public static void PromoteSquadMember(OnSuccessCallback onSuccessCallback, OnFailureCallback onFailureCallback, string memberID)
		{
			SquadCommandHandler.PromoteSuccessEvent += onSuccessCallback;
			SquadCommandHandler.PromoteFailEvent += onFailureCallback;
			PromoteSquadMemberCommand promoteCmd = new PromoteSquadMemberCommand(new PlayerIdRequest
			{
				PlayerId = memberID
			});
			promoteCmd.AddSuccessCallback(new AbstractCommand<PlayerIdRequest, DefaultResponse>.OnSuccessCallback(OnPromoteSuccess));
			promoteCmd.AddFailureCallback(new AbstractCommand<PlayerIdRequest, DefaultResponse>.OnFailureCallback(OnPromoteFailure));
			Service.Get<ServerAPI>().Sync(promoteCmd);
			// Promotion is logged when the request is sent, not when it succeeds. The empty squad
			// id resolves to the current squad.
			SquadCommandHandler.LogGameAction("promote", "officer", string.Empty);
		}

		/// <summary>
		/// Triggered after a successful response from promoting a squad member. Also triggers
		/// the event set in the initiating promoting squad member.
		/// </summary>
		/// <param name="response"> Response indicating successful promotion of squad member to Officer.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnPromoteSuccess(AbstractResponse response, object cookie)
		{
			if (SquadCommandHandler.PromoteSuccessEvent != null)
			{
				SquadCommandHandler.PromoteSuccessEvent(response, cookie);
			}
		}

		/// <summary>
		/// Triggered after a failure from promoting a squad member. Also triggers
		/// the event set in the initiating promoting squad member.
		/// </summary>
		/// <param name="status"> Response status code from the server.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnPromoteFailure(uint status, object cookie)
		{
			if (SquadCommandHandler.PromoteFailEvent != null)
			{
				SquadCommandHandler.PromoteFailEvent(status, cookie);
			}
		}

		/// <summary>
		/// Triggers the command to demote a squad member from officer. Subscribes provided
		/// events. It is recommended the external code remove any added events here if done with them.
		/// Example: 
		///		SquadCommandHandler.RemoveDelegates(MyCallback, MyFailure, CommandType.Demote);
		/// </summary>
		/// <param name="onSuccessCallback">Handles a successful response of demoting squad member.</param>
		/// <param name="onFailureCallback">Handles a failure of attempting to demote squad member.</param>
		/// <param name="memberID"> Unique id of the squad member being demoted.</param>
		public static void DemoteSquadMember(OnSuccessCallback onSuccessCallback, OnFailureCallback onFailureCallback, string memberID)
		{
			SquadCommandHandler.DemoteSuccessEvent += onSuccessCallback;
			SquadCommandHandler.DemoteFailEvent += onFailureCallback;
			DemoteSquadMemberCommand demoteCmd = new DemoteSquadMemberCommand(new PlayerIdRequest
			{
				PlayerId = memberID
			});
			demoteCmd.AddSuccessCallback(new AbstractCommand<PlayerIdRequest, DefaultResponse>.OnSuccessCallback(OnDemoteSuccess));
			demoteCmd.AddFailureCallback(new AbstractCommand<PlayerIdRequest, DefaultResponse>.OnFailureCallback(OnDemoteFailure));
			Service.Get<ServerAPI>().Sync(demoteCmd);
			// Demotion is likewise logged on send, with "member" as the message.
			SquadCommandHandler.LogGameAction("demote", "member", string.Empty);
		}

		/// <summary>
		/// Triggered after a successful response from demoting a squad member. Also triggers
		/// the event set in the initiating demoting squad member.
		/// </summary>
		/// <param name="response">Response indicating a successful response from demoting squad member.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnDemoteSuccess(AbstractResponse response, object cookie)
		{
			if (SquadCommandHandler.DemoteSuccessEvent != null)
			{
				SquadCommandHandler.DemoteSuccessEvent(response, cookie);
			}
		}

		/// <summary>
		/// Triggered after a failure from demoting a squad member. Also triggers
		/// the event set in the initiating demoting squad member.
		/// </summary>
		/// <param name="status"> Response status code from the server.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnDemoteFailure(uint status, object cookie)
		{
			if (SquadCommandHandler.DemoteFailEvent != null)
			{
				SquadCommandHandler.DemoteFailEvent(status, cookie);
			}
		}

		/// <summary>
		/// Triggers the command to share a replay. Subscribe provided events.
		/// It is recommended the external code remove any added events here if done with them.
		/// Example: 
		///		SquadCommandHandler.RemoveDelegates(MyCallback, MyFailure, CommandType.Replay);
		/// </summary>
		/// <param name="onSuccessCallback"> Handles a successful response from sharing replay.</param>
		/// <param name="onFailureCallback"> Handles a failure for sharing replay in squad.</param>
		/// <param name="requestText"> A message a player wishes to send.</param>
		/// <param name="battleEntry"> The battle we are wanting to share.</param>
		public static void ShareBattleReplay(OnSuccessCallback onSuccessCallback, OnFailureCallback onFailureCallback, string requestText, BattleEntry battleEntry)
		{
			SquadCommandHandler.ReplaySuccessEvent += onSuccessCallback;
			SquadCommandHandler.ReplayFailEvent += onFailureCallback;
			ShareReplayCommand replayCmd = new ShareReplayCommand(new ShareReplayRequest
			{
				PlayerId = Service.Get<CurrentPlayer>().PlayerId,
				BattleId = battleEntry.RecordID,
				Message = WWW.EscapeURL(requestText)
			});
			replayCmd.AddSuccessCallback(new AbstractCommand<ShareReplayRequest, DefaultResponse>.OnSuccessCallback(OnShareReplaySuccess));
			replayCmd.AddFailureCallback(new AbstractCommand<ShareReplayRequest, DefaultResponse>.OnFailureCallback(OnShareReplayFailure));
			// The battle entry is set as the context, and OnShareReplaySuccess receives it as its
			// cookie and casts it to BattleEntry.
			replayCmd.Context = battleEntry;
			Service.Get<ServerAPI>().Sync(replayCmd);
		}

		/// <summary>
		/// Triggered with a succcessful response from sharing a replay. Also triggers
		/// the event set in the initiating sharing replay. Also logs the share replay action.
		/// </summary>
		/// <param name="response"> Response indicating a successful response to sharing replay.</param>
		/// <param name="cookie"> The shared battle entry.</param>
		private static void OnShareReplaySuccess(AbstractResponse response, object cookie)
		{
			if (SquadCommandHandler.ReplaySuccessEvent != null)
			{
				SquadCommandHandler.ReplaySuccessEvent(response, cookie);
			}
			// The direct cast assumes the cookie is the BattleEntry set when the command was
			// created. A null cookie makes the next line throw, and a different type fails the
			// cast.
			BattleEntry replay = (BattleEntry)cookie;
			// If the current player was the defender, the action is logged as "defense"; otherwise
			// it is logged as "attack".
			string actionType = (replay.DefenderID != Service.Get<CurrentPlayer>().PlayerId) ? "attack" : "defense";
			// The analytics call runs after the listeners, so an exception thrown by a listener
			// skips it.
			Service.Get<BILoggingController>().TrackGameAction("share_replay", actionType, null, replay.RecordID, 1);
		}

		/// <summary>
		/// Triggered with a failed response from sharing a replay. Also triggers
		/// the event set in the initiating sharing replay.
		/// </summary>
		/// <param name="status">Response status code from server.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnShareReplayFailure(uint status, object cookie)
		{
			if (SquadCommandHandler.ReplayFailEvent != null)
			{
				SquadCommandHandler.ReplayFailEvent(status, cookie);
			}
		}

		/// <summary>
		/// Triggers the command to send a troop request to the squad. Subscribes provided
		/// events. It is recommended the external code remove any added events here if done with them.
		/// Example: 
		///		SquadCommandHandler.RemoveDelegates(MyCallback, MyFailure, CommandType.TroopRequest);
		/// </summary>
		/// <param name="onSuccessCallback">Handles a successful response from the troop request.</param>
		/// <param name="onFailureCallback"> Handles a failure for the troop request.</param>
		/// <param name="requestText"> Message player is wishing to send to request troops from members.</param>
		/// <param name="payToSkip"> Tells the server we wish to pay to skip.</param>
		public static void TroopRequestSquad(OnSuccessCallback onSuccessCallback, OnFailureCallback onFailureCallback, string requestText, bool payToSkip, int capacity)
		{
			SquadCommandHandler.TroopRequestSuccessEvent += onSuccessCallback;
			SquadCommandHandler.TroopRequestFailEvent += onFailureCallback;
			// The capacity parameter is not put into the request.
			SquadTroopRequestCommand squadTroopReqCmd = new SquadTroopRequestCommand(new TroopSquadRequest
			{
				PlayerId = Service.Get<CurrentPlayer>().PlayerId,
				PayToSkip = payToSkip,
				Message = WWW.EscapeURL(requestText)
			});
			squadTroopReqCmd.AddSuccessCallback(new AbstractCommand<TroopSquadRequest, DefaultResponse>.OnSuccessCallback(OnTroopRequestSuccess));
			squadTroopReqCmd.AddFailureCallback(new AbstractCommand<TroopSquadRequest, DefaultResponse>.OnFailureCallback(OnTroopRequestFailure));
			Service.Get<ServerAPI>().Sync(squadTroopReqCmd);
		}

		/// <summary>
		/// Triggered with a succesful response from sending a squad troop request. Also triggers
		/// the event set in the initiating sending a squad troop request.
		/// </summary>
		/// <param name="response"> Response indicating a success from sending squad troop request.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnTroopRequestSuccess(AbstractResponse response, object cookie)
		{
			if (SquadCommandHandler.TroopRequestSuccessEvent != null)
			{
				SquadCommandHandler.TroopRequestSuccessEvent(response, cookie);
			}
		}

		/// <summary>
		/// Triggered with a failure from sending a squad troop request. Also triggers
		/// the event set in the initiating sending a squad troop request.
		/// </summary>
		/// <param name="status"> Response status code from the server.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnTroopRequestFailure(uint status, object cookie)
		{
			if (SquadCommandHandler.TroopRequestFailEvent != null)
			{
				SquadCommandHandler.TroopRequestFailEvent(status, cookie);
			}
		}

		/// <summary>
		/// Triggers the command for a player to donate troops to a squad mate. Subscribes the 
		/// provided events. It is recommended the external code remove any added events here if done with them.
		/// Example: 
		///		SquadCommandHandler.RemoveDelegates(MyCallback, MyFailure, CommandType.TroopDonate);
		/// </summary>
		/// <param name="onSuccessCallback"> Handles a successful response from donating troops.</param>
		/// <param name="onFailureCallback"> Handles a failure for donating troops.</param>
		/// <param name="troops"> List of troops to send.</param>
		/// <param name="memberID"> Unique id of player member we wish to donate troops to.</param>
		public static void TroopDonate(OnSuccessCallback onSuccessCallback, OnFailureCallback onFailureCallback, List<TroopDonateVO> troops, string memberID)
		{
			SquadCommandHandler.TroopDonateSuccessEvent += onSuccessCallback;
			SquadCommandHandler.TroopDonateFailEvent += onFailureCallback;
			// The troops are serialized before the command is built. An empty list still produces
			// an empty object, which is sent.
			string troopsString = SquadCommandHandler.ConvertTroopsToString(troops);
			SquadTroopDonateCommand troopDonateCmd = new SquadTroopDonateCommand(new TroopDonateRequest
			{
				RecipientId = memberID,
				Troops = troopsString
			});
			troopDonateCmd.AddSuccessCallback(new AbstractCommand<TroopDonateRequest, DefaultResponse>.OnSuccessCallback(OnTroopDonateSuccess));
			troopDonateCmd.AddFailureCallback(new AbstractCommand<TroopDonateRequest, DefaultResponse>.OnFailureCallback(OnTroopDonateFailure));
			Service.Get<ServerAPI>().Sync(troopDonateCmd);
		}

		/// <summary>
		/// Triggered with a successful response from donating troops. Also triggers
		/// the event set in the initiating donating troops.
		/// </summary>
		/// <param name="response"> Response indicating a success of donating troops.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnTroopDonateSuccess(AbstractResponse response, object cookie)
		{
			if (SquadCommandHandler.TroopDonateSuccessEvent != null)
			{
				SquadCommandHandler.TroopDonateSuccessEvent(response, cookie);
			}
		}

		/// <summary>
		/// Triggered with a failure from donating troops. Also triggers the event
		/// set in the initiating donating troops.
		/// </summary>
		/// <param name="status"> Response status code from the server.</param>
		/// <param name="cookie"> Sent when called, can be null.</param>
		private static void OnTroopDonateFailure(uint status, object cookie)
		{
			if (SquadCommandHandler.TroopDonateFailEvent != null)
			{
				SquadCommandHandler.TroopDonateFailEvent(status, cookie);
			}
		}

		/// <summary>
		/// Using the json serializer we serialize the list of troops being donate into a json object
		/// that will be sent to the server.
		/// </summary>
		/// <param name="troopsToDonate">Troops being donated.</param>
		/// <returns> The serialized troops.</returns>
		public static string ConvertTroopsToString(List<TroopDonateVO> troopsToDonate)
		{
			Serializer json = Serializer.Start();
			for (int i = 0; i < troopsToDonate.Count; i++)
			{
				// The troop id is used as the JSON key and the amount as an int value. For
				// example, two entries with ids a and b and amounts 3 and 1 produce an object
				// {a:3, b:1}. If an id appears twice, both keys are written.
				json.Add<int>(troopsToDonate[i].TroopID, troopsToDonate[i].Amount);
			}
			json.End();
			return json.ToString();
		}

		/// <summary>
		/// Counts the number of friends in a squad to pass the the BILoggingController.
		/// </summary>
		/// <param name="squadID"> Squad we want to count friends of our squad within.</param>
		/// <returns> Count of friends in the squad.</returns>
		private static int CountFriendsInSquad(string squadID)
		{
			int friends = 0;
			// A null or empty squad id gives a count of 0 without reading the friends list.
			if (!string.IsNullOrEmpty(squadID))
			{
				List<PlayerLBEntity> friendsList = Service.Get<LeaderboardController>().Friends.List;
				int i = 0;
				int count = friendsList.Count;
				while (i < count)
				{
					// Ordinal string comparison is used. A friend whose SquadID is null never
					// matches a non-empty id.
					if (squadID == friendsList[i].SquadID)
					{
						friends++;
					}
					i++;
				}
			}
			return friends;
		}

		/// <summary>
		/// Checks to see if a squad Id is null or empty; if it is it gets the current squad Id from player model.
		/// </summary>
		/// <param name="squadID"> Squad Id to errorcheck.</param>
		/// <returns> Squad Id; possibly overwritten if it was passed in as null or empty.</returns>
		private static string GetCheckSquadID(string squadID)
		{
			// The current squad id is used only when the given id is missing and the player has a
			// squad. Otherwise the empty or null value is returned unchanged.
			if (string.IsNullOrEmpty(squadID) && Service.Get<CurrentPlayer>().Squad != null)
			{
				squadID = Service.Get<CurrentPlayer>().Squad.SquadID;
			}
			return squadID;
		}

		/// <summary>
		/// Logs a squad action through the BI logging controller.
		/// </summary>
		/// <param name="actionType"> Type of action we are wanting to log.</param>
		/// <param name="sourceLocation">Where the squad activity was triggered from.</param>
		/// <param name="squadID"> Which squad this action is taking place in.</param>
		private static void LogSquadAction(string actionType, string sourceLocation, string squadID)
		{
			// The squad id is resolved before counting friends, so an empty input still counts
			// friends in the current squad.
			squadID = SquadCommandHandler.GetCheckSquadID(squadID);
			int friends = SquadCommandHandler.CountFriendsInSquad(squadID);
			string msgStr;
			// Without a source location, the message has two fields, for example "2|lower". With
			// one, it has three, for example "2|lower|search".
			if (string.IsNullOrEmpty(sourceLocation))
			{
				msgStr = string.Format("{0}|{1}", friends.ToString(), "lower");
			}
			else
			{
				msgStr = string.Format("{0}|{1}|{2}", friends.ToString(), "lower", sourceLocation);
			}
			SquadCommandHandler.LogGameAction(actionType, msgStr, squadID);
		}

		/// <summary>
		/// Tracks a squad game action with the BI logging controller.
		/// </summary>
		/// <param name="actionType"> Type of action taking place we are wanting to log.</param>
		/// <param name="msgStr"> The message attached to the action we are wanting to log.</param>
		/// <param name="squadID"> The squad this action is taking place in.</param>
		private static void LogGameAction(string actionType, string msgStr, string squadID)
		{
			// The id is resolved again here because LogGameAction is also called directly with an
			// empty squad id.
			squadID = SquadCommandHandler.GetCheckSquadID(squadID);
			Service.Get<BILoggingController>().TrackGameAction("squad_action", actionType, msgStr, squadID, 1);
		}

		/// <summary>
		/// Removes the given handlers from our dispatchers for a given type.
		/// </summary>
		/// <param name="onSuccessCallback"> Success handler for a given event.</param>
		/// <param name="onFailureCallback"> Failure handler for a given event.</param>
		/// <param name="type"> A given event to remove from our dispatchers.</param>
		public static void RemoveDelegates(OnSuccessCallback onSuccessCallback, OnFailureCallback onFailureCallback, CommandType type)
		{
			// This must mirror the event pairs each public method subscribes to. A command type
			// with no case here is ignored silently, and its handlers stay attached.
			switch (type)
			{
			case CommandType.AcceptRequest:
				// Removing a delegate that was never added is a no-op in C#, so calling this
				// twice, or with a null handler, does not throw.
				SquadCommandHandler.AcceptRequestSuccessEvent -= onSuccessCallback;
				SquadCommandHandler.AcceptRequestFailEvent -= onFailureCallback;
				break;
			case CommandType.Apply:
				SquadCommandHandler.ApplySuccessEvent -= onSuccessCallback;
				SquadCommandHandler.ApplyFailEvent -= onFailureCallback;
				break;
			case CommandType.Create:
				SquadCommandHandler.CreateSuccessEvent -= onSuccessCallback;
				SquadCommandHandler.CreateFailEvent -= onFailureCallback;
				break;
			case CommandType.Demote:
				SquadCommandHandler.DemoteSuccessEvent -= onSuccessCallback;
				SquadCommandHandler.DemoteFailEvent -= onFailureCallback;
				break;
			case CommandType.Details:
				SquadCommandHandler.DetailsSuccessEvent -= onSuccessCallback;
				SquadCommandHandler.DetailsFailEvent -= onFailureCallback;
				break;
			case CommandType.Edit:
				SquadCommandHandler.EditSuccessEvent -= onSuccessCallback;
				SquadCommandHandler.EditFailEvent -= onFailureCallback;
				break;
			case CommandType.Featured:
				SquadCommandHandler.FeaturedSuccessEvent -= onSuccessCallback;
				SquadCommandHandler.FeaturedFailEvent -= onFailureCallback;
				break;
			case CommandType.Join:
				SquadCommandHandler.JoinSuccessEvent -= onSuccessCallback;
				SquadCommandHandler.JoinFailEvent -= onFailureCallback;
				break;
			case CommandType.Leave:
				SquadCommandHandler.LeaveSuccessEvent -= onSuccessCallback;
				SquadCommandHandler.LeaveFailEvent -= onFailureCallback;
				break;
			case CommandType.Notifs:
				SquadCommandHandler.NotifsSuccessEvent -= onSuccessCallback;
				SquadCommandHandler.NotifsFailEvent -= onFailureCallback;
				break;
			case CommandType.Promote:
				SquadCommandHandler.PromoteSuccessEvent -= onSuccessCallback;
				SquadCommandHandler.PromoteFailEvent -= onFailureCallback;
				break;
			case CommandType.PublicDetails:
				SquadCommandHandler.PublicDetailsSuccessEvent -= onSuccessCallback;
				SquadCommandHandler.PublicDetailsFailEvent -= onFailureCallback;
				break;
			case CommandType.RejectRequest:
				SquadCommandHandler.RejectRequestSuccessEvent -= onSuccessCallback;
				SquadCommandHandler.RejectRequestFailEvent -= onFailureCallback;
				break;
			case CommandType.Remove:
				SquadCommandHandler.RemoveSuccessEvent -= onSuccessCallback;
				SquadCommandHandler.RemoveFailEvent -= onFailureCallback;
				break;
			case CommandType.Replay:
				SquadCommandHandler.ReplaySuccessEvent -= onSuccessCallback;
				SquadCommandHandler.ReplayFailEvent -= onFailureCallback;
				break;
			case CommandType.Search:
				SquadCommandHandler.SearchSuccessEvent -= onSuccessCallback;
				SquadCommandHandler.SearchFailEvent -= onFailureCallback;
				break;
			case CommandType.TroopDonate:
				SquadCommandHandler.TroopDonateSuccessEvent -= onSuccessCallback;
				SquadCommandHandler.TroopDonateFailEvent -= onFailureCallback;
				break;
			case CommandType.TroopRequest:
				SquadCommandHandler.TroopRequestSuccessEvent -= onSuccessCallback;
				SquadCommandHandler.TroopRequestFailEvent -= onFailureCallback;
				break;
			}
		}

		/// <summary>
		/// Called when failed; handles alert text based on what tpe of command was failed.
		/// </summary>
		/// <param name="status"> Status code sent back from server.</param>
		/// <param name="type"> What kind of command was it that we are alerting the player of failure.</param>
		public static void ShowAlertByType(uint status, CommandType type)
		{
			Lang lang = Service.Get<Lang>();
			string squadStr = string.Empty;
			switch (type)
			{
			// Join and Apply share one set of status checks. Status 20000 shows the
			// already-in-a-guild text, 20002 the full text, 20003 the closed-enrollment text,
			// 20004 the score-requirement text, 20005 the wrong-faction text, and any other status
			// shows the generic join text.
			case CommandType.Join:
			case CommandType.Apply:
				if (status == STATUS_CODE_ALREADY_IN_A_GUILD)
				{
					squadStr = lang.Get("ALREADY_IN_A_GUILD");
				}
				else if (status == STATUS_CODE_GUILD_IS_FULL)
				{
					squadStr = lang.Get("GUILD_IS_FULL");
				}
				else if (status == STATUS_CODE_GUILD_NOT_OPEN_ENROLLMENT)
				{
					squadStr = lang.Get("GUILD_IS_NOT_OPEN_ENROLLMENT");
				}
				else if (status == STATUS_CODE_GUILD_SCORE_REQ_NOT_MET)
				{
					squadStr = lang.Get("GUILD_SCORE_REQUIREMENT_NOT_MET");
				}
				else if (status == STATUS_CODE_GUILD_WRONG_FACTION)
				{
					squadStr = lang.Get("IN_WRONG_FACTION");
				}
				else
				{
					squadStr = lang.Get("GENERIC_SQUAD_JOIN_ISSUE");
				}
				break;
			// Edit maps only 20004 to a specific message. All other edit failures get the generic
			// edit text.
			case CommandType.Edit:
				if (status == STATUS_CODE_GUILD_SCORE_REQ_NOT_MET)
				{
					squadStr = lang.Get("GUILD_SCORE_REQUIREMENT_NOT_MET");
				}
				else
				{
					squadStr = lang.Get("GENERIC_SQUAD_EDIT_ISSUE");
				}
				break;
			// Create checks 20000 and 20004 the same way Join does. It also maps 20001 to the
			// name-taken text, and that code is checked for no other command.
			case CommandType.Create:
				if (status == STATUS_CODE_ALREADY_IN_A_GUILD)
				{
					squadStr = lang.Get("ALREADY_IN_A_GUILD");
				}
				else if (status == STATUS_CODE_GUILD_NAME_TAKEN)
				{
					squadStr = lang.Get("GUILD_NAME_ALREADY_TAKEN");
				}
				else if (status == STATUS_CODE_GUILD_SCORE_REQ_NOT_MET)
				{
					squadStr = lang.Get("GUILD_SCORE_REQUIREMENT_NOT_MET");
				}
				else
				{
					squadStr = lang.Get("GENERIC_SQUAD_CREATE_ISSUE");
				}
				break;
			case CommandType.Leave:
				if (status == STATUS_CODE_NOT_IN_GUILD)
				{
					squadStr = lang.Get("NOT_IN_GUILD");
				}
				else
				{
					squadStr = lang.Get("GENERIC_SQUAD_LEAVE_ISSUE");
				}
				break;
			// Donation codes lie in their own range (20015, 20016, 20018, 20019). Each maps to its
			// own key, and anything else shows the generic donate text.
			case CommandType.TroopDonate:
				if (status == STATUS_CODE_CAN_ONLY_DONATE_TROOPS)
				{
					squadStr = lang.Get("CAN_ONLY_DONATE_TROOPS");
				}
				else if (status == STATUS_CODE_NOT_ENOUGH_GUILD_TROOP_CAPACITY)
				{
					squadStr = lang.Get("NOT_ENOUGH_GUILD_TROOP_CAPACITY");
				}
				else if (status == STATUS_CODE_CANNOT_DEDUCT_NEGATIVE_AMOUNT)
				{
					squadStr = lang.Get("CANNOT_DEDUCT_NEGATIVE_AMOUNTS");
				}
				else if (status == STATUS_CODE_NOT_IN_SAME_GUILD)
				{
					squadStr = lang.Get("NOT_IN_SAME_GUILD");
				}
				else
				{
					squadStr = lang.Get("GENERIC_DONATE_ISSUE");
				}
				break;
			// Command types with no case of their own, such as Details, Search, Promote, Replay or
			// TroopRequest, all show the same generic squad message whatever the status code is.
			default:
				squadStr = lang.Get("GENERIC_SQUAD_ISSUE");
				break;
			}
			// Every branch of the switch sets squadStr, so the modal always carries a localized
			// message; an unknown status or a command type with no case of its own falls back to a
			// generic issue string.
			AlertScreen.ShowModal(false, null, squadStr, null, null);
		}
	}
}
