/*
 * Lets the player choose between the current account and a conflicting account for the same
 * provider, in two steps. The constructor reads the conflicting player's name, medals, faction and
 * squad from a loosely typed dictionary. OnScreenLoaded then shows the selection view, where each
 * option button carries a player ID in its Tag. Picking one switches to the confirm view and
 * stores that ID in playerIdToConfirm. Back returns to selection; Confirm either re-sends the
 * stored registration request with override set, or loads the other account with its stored
 * secret.
 */
using System.Collections.Generic;
using StaRTS.Main.Controllers;
using StaRTS.Main.Models;
using StaRTS.Main.Models.Commands.Player;
using StaRTS.Main.Models.Commands.Player.Account.External;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Models.Squad.SquadEntities;
using StaRTS.Main.Utils;
using StaRTS.Main.Views.UserInput;
using StaRTS.Main.Views.UX.Elements;
using StaRTS.Utils;
using StaRTS.Utils.Core;

namespace StaRTS.Main.Views.UX.Screens
{
	public class SocialAccountSyncScreen : ScreenBase
	{
		private const string SELECT_GROUP = "AccountSelect";

		private const string SELECT_TITLE = "LabelTitle";

		private const string SELECT_DESC = "LabelBody";

		private const string SELECT_RIGHT_TITLE = "LabelTitleRight";

		private const string SELECT_RIGHT_BUTTON = "OptionRight";

		private const string SELECT_RIGHT_BUTTON_LABEL = "LabelButtonRight";

		private const string SELECT_RIGHT_BASE_POINTS = "LabelBasePtsRight";

		private const string SELECT_RIGHT_FACTION = "LabelFactionRight";

		private const string SELECT_RIGHT_SQUAD = "LabelSquadRight";

		private const string SELECT_RIGHT_CALL_SIGN = "LabelCallSignRight";

		private const string SELECT_LEFT_TITLE = "LabelTitleLeft";

		private const string SELECT_LEFT_BUTTON = "OptionLeft";

		private const string SELECT_LEFT_BUTTON_LABEL = "LabelButtonLeft";

		private const string SELECT_LEFT_BASE_POINTS = "LabelBasePtsLeft";

		private const string SELECT_LEFT_FACTION = "LabelFactionLeft";

		private const string SELECT_LEFT_SQUAD = "LabelSquadLeft";

		private const string SELECT_LEFT_CALL_SIGN = "LabelCallSignLeft";

		private const string CONFIRM_GROUP = "Confirm";

		private const string CONFIRM_TITLE = "LabelConfirm";

		private const string CONFIRM_DESC = "LabelBodyConfirm";

		private const string CONFIRM_BUTTON = "ButtonConfirm";

		private const string CONFIRM_BUTTON_LABEL = "LabelBtnConfirm";

		private const string CONFIRM_CANCEL_BUTTON = "ButtonBack";

		private const string CONFIRM_CANCEL_BUTTON_LABEL = "LabelBtnBack";

		private const string CONFRIM_BASE_POINTS = "LabelBasePtsConfirm";

		private const string CONFIRM_FACTION = "LabelFactionConfirm";

		private const string CONFIRM_SQUAD = "LabelSquadConfirm";

		private const string CONFIRM_CALL_SIGN = "LabelCallSignConfirm";

		/// <summary>
		/// Set by ConfigureToConfirmState and cleared on Back; OnConfirmClicked compares it against
		/// both IDs, so a value matching neither makes Confirm do nothing.
		/// </summary>
		private string playerIdToConfirm;

		private string conflictingPlayerId;

		/// <summary>
		/// Sent with conflictingPlayerId to LoadAccount when the player confirms loading the other
		/// account.
		/// </summary>
		private string conflictingPlayerSecret;

		private string conflictingPlayerName;

		/// <summary>
		/// Stays null unless guildInfo holds a guildId; null makes every squad label show the
		/// no-guild text.
		/// </summary>
		private SquadEntity conflictingPlayerSquad;

		/// <summary>
		/// Remains 0 when the data has no scalars entry.
		/// </summary>
		private int conflictingPlayerMedals;

		/// <summary>
		/// Keeps the enum's default value when the data has no playerModel entry.
		/// </summary>
		private FactionType conflictingPlayerFaction;

		/// <summary>
		/// Supplies the provider that picks localized key suffixes, and the request arguments
		/// re-sent on overwrite.
		/// </summary>
		private RegisterExternalAccountCommand command;

		/// <summary>
		/// Both groups are fetched in OnScreenLoaded, and exactly one of the two is visible at a
		/// time.
		/// </summary>
		private UXElement selectGroup;

		private UXElement confirmGroup;

		/// <summary>
		/// conflictingPlayerData must be a Dictionary&lt;string, object&gt;. Each optional key that
		/// is missing leaves its field at its default value.
		/// </summary>
		public SocialAccountSyncScreen(string conflictingPlayerId, string conflictingPlayerSecret, object conflictingPlayerData, RegisterExternalAccountCommand command) : base("gui_account_sync")
		{
			this.command = command;
			this.conflictingPlayerId = conflictingPlayerId;
			this.conflictingPlayerSecret = conflictingPlayerSecret;
			Dictionary<string, object> playerData = conflictingPlayerData as Dictionary<string, object>;
			if (playerData.ContainsKey("name"))
			{
				this.conflictingPlayerName = (playerData["name"] as string);
			}
			if (playerData.ContainsKey("scalars"))
			{
				Dictionary<string, object> scalars = playerData["scalars"] as Dictionary<string, object>;
				// Each rating counts as 0 when its key is absent, so data holding only
				// attackRating 1200 gives CalcuateMedals(1200, 0). Convert.ToInt32 accepts
				// whichever boxed numeric type the dictionary holds.
				int attackRating = 0;
				int defenseRating = 0;
				if (scalars.ContainsKey("attackRating"))
				{
					attackRating = System.Convert.ToInt32(scalars["attackRating"]);
				}
				if (scalars.ContainsKey("defenseRating"))
				{
					defenseRating = System.Convert.ToInt32(scalars["defenseRating"]);
				}
				this.conflictingPlayerMedals = GameUtils.CalcuateMedals(attackRating, defenseRating);
			}
			if (playerData.ContainsKey("playerModel"))
			{
				Dictionary<string, object> playerModel = playerData["playerModel"] as Dictionary<string, object>;
				// faction is read without a ContainsKey check, so any playerModel present must
				// contain it; its text is parsed into FactionType by name.
				this.conflictingPlayerFaction = StringUtils.ParseEnum<FactionType>(playerModel["faction"].ToString());
				if (playerModel.ContainsKey("guildInfo"))
				{
					Dictionary<string, object> guildInfo = playerModel["guildInfo"] as Dictionary<string, object>;
					// A null or ID-less guildInfo leaves conflictingPlayerSquad null.
					if (guildInfo != null && guildInfo.ContainsKey("guildId"))
					{
						this.conflictingPlayerSquad = new SquadEntity();
						string squadID = guildInfo["guildId"] as string;
						this.conflictingPlayerSquad.SquadID = squadID;
						if (guildInfo != null && guildInfo.ContainsKey("guildName"))
						{
							// The name is optional; without it SquadName stays unset on an
							// otherwise created squad.
							string squadName = guildInfo["guildName"] as string;
							this.conflictingPlayerSquad.SquadName = squadName;
						}
					}
				}
			}
		}

		protected override void OnScreenLoaded()
		{
			// The groups must be fetched before ConfirgureToSelectionState, which toggles their
			// visibility.
			this.confirmGroup = base.GetElement<UXElement>("Confirm");
			this.selectGroup = base.GetElement<UXElement>("AccountSelect");
			this.ConfirgureToSelectionState();
			// When the inhibitor service exists, all four dialog buttons are marked always allowed
			// so the inhibitor does not block them.
			UserInputInhibitor userInputInhibitor = Service.Get<UserInputInhibitor>();
			if (userInputInhibitor != null)
			{
				userInputInhibitor.AlwaysAllowElement(base.GetElement<UXButton>("OptionLeft"));
				userInputInhibitor.AlwaysAllowElement(base.GetElement<UXButton>("OptionRight"));
				userInputInhibitor.AlwaysAllowElement(base.GetElement<UXButton>("ButtonBack"));
				userInputInhibitor.AlwaysAllowElement(base.GetElement<UXButton>("ButtonConfirm"));
			}
		}

		/// <summary>
		/// Fills the selection view, with the left column for the current player and the right for
		/// the conflicting one. Both option buttons share OnSelectAccountClicked and are told apart
		/// only by the player ID stored in their Tag.
		/// </summary>
		private void ConfirgureToSelectionState()
		{
			this.confirmGroup.Visible = false;
			this.selectGroup.Visible = true;
			base.GetElement<UXLabel>("LabelTitle").Text = this.lang.Get("ACCOUNT_SYNC");
			// The description key gets a provider suffix, e.g. ACCOUNT_CONFLICT_DESC becomes
			// ACCOUNT_CONFLICT_DESC_FACEBOOK.
			base.GetElement<UXLabel>("LabelBody").Text = this.lang.Get(this.AppendStringWithProviderId("ACCOUNT_CONFLICT_DESC"));
			CurrentPlayer currentPlayer = Service.Get<CurrentPlayer>();
			base.GetElement<UXLabel>("LabelTitleLeft").Text = this.lang.Get("ACCOUNT_CONFLICT_OVERWRITE_DESC");
			base.GetElement<UXLabel>("LabelButtonLeft").Text = this.lang.Get("ACCOUNT_CONFLICT_OVERWRITE");
			base.GetElement<UXButton>("OptionLeft").OnClicked = new UXButtonClickedDelegate(this.OnSelectAccountClicked);
			base.GetElement<UXButton>("OptionLeft").Tag = currentPlayer.PlayerId;
			base.GetElement<UXLabel>("LabelCallSignLeft").Text = this.lang.Get("ACCOUNT_CONFLICT_CALL_SIGN", new object[]
			{
				currentPlayer.PlayerName
			});
			base.GetElement<UXLabel>("LabelBasePtsLeft").Text = this.lang.Get("ACCOUNT_CONFLICT_PLAYER_RATING", new object[]
			{
				currentPlayer.PlayerMedals
			});
			// The faction label takes a localized name whose key is the enum name passed through
			// ToLowerCaseUnderscoreSeperated.
			base.GetElement<UXLabel>("LabelFactionLeft").Text = this.lang.Get("ACCOUNT_CONFLICT_FACTION", new object[]
			{
				this.lang.Get(StringUtils.ToLowerCaseUnderscoreSeperated(currentPlayer.Faction.ToString()))
			});
			if (currentPlayer.Squad != null)
			{
				base.GetElement<UXLabel>("LabelSquadLeft").Text = this.lang.Get("ACCOUNT_CONFLICT_GUILD_NAME", new object[]
				{
					currentPlayer.Squad.SquadName
				});
			}
			else
			{
				base.GetElement<UXLabel>("LabelSquadLeft").Text = this.lang.Get("ACCOUNT_CONFLICT_NO_GUILD");
			}
			base.GetElement<UXLabel>("LabelTitleRight").Text = this.lang.Get("ACCOUNT_CONFLICT_LOAD_DESC");
			base.GetElement<UXLabel>("LabelButtonRight").Text = this.lang.Get("ACCOUNT_CONFLICT_LOAD");
			base.GetElement<UXButton>("OptionRight").OnClicked = new UXButtonClickedDelegate(this.OnSelectAccountClicked);
			base.GetElement<UXButton>("OptionRight").Tag = this.conflictingPlayerId;
			string factionKey = StringUtils.ToLowerCaseUnderscoreSeperated(this.conflictingPlayerFaction.ToString());
			base.GetElement<UXLabel>("LabelCallSignRight").Text = this.lang.Get("ACCOUNT_CONFLICT_CALL_SIGN", new object[]
			{
				this.conflictingPlayerName
			});
			base.GetElement<UXLabel>("LabelBasePtsRight").Text = this.lang.Get("ACCOUNT_CONFLICT_PLAYER_RATING", new object[]
			{
				this.conflictingPlayerMedals
			});
			base.GetElement<UXLabel>("LabelFactionRight").Text = this.lang.Get("ACCOUNT_CONFLICT_FACTION", new object[]
			{
				this.lang.Get(factionKey)
			});
			// A parsed squad with no name still takes this branch and formats its unset SquadName.
			if (this.conflictingPlayerSquad != null)
			{
				base.GetElement<UXLabel>("LabelSquadRight").Text = this.lang.Get("ACCOUNT_CONFLICT_GUILD_NAME", new object[]
				{
					this.conflictingPlayerSquad.SquadName
				});
			}
			else
			{
				base.GetElement<UXLabel>("LabelSquadRight").Text = this.lang.Get("ACCOUNT_CONFLICT_NO_GUILD");
			}
		}

		/// <summary>
		/// Shows the confirm view and fills its single summary column from whichever account the
		/// chosen ID matches. An ID matching neither leaves the summary, body and confirm-button
		/// labels as they were, though the title, Back label and handlers are still set.
		/// </summary>
		private void ConfigureToConfirmState(string playerIdToUse)
		{
			this.confirmGroup.Visible = true;
			this.selectGroup.Visible = false;
			this.playerIdToConfirm = playerIdToUse;
			CurrentPlayer currentPlayer = Service.Get<CurrentPlayer>();
			// The current player is checked first, so if both IDs were equal the overwrite branch
			// would win.
			if (this.playerIdToConfirm == currentPlayer.PlayerId)
			{
				base.GetElement<UXLabel>("LabelCallSignConfirm").Text = this.lang.Get("ACCOUNT_CONFLICT_CALL_SIGN", new object[]
				{
					currentPlayer.PlayerName
				});
				base.GetElement<UXLabel>("LabelBasePtsConfirm").Text = this.lang.Get("ACCOUNT_CONFLICT_PLAYER_RATING", new object[]
				{
					currentPlayer.PlayerMedals
				});
				base.GetElement<UXLabel>("LabelFactionConfirm").Text = this.lang.Get("ACCOUNT_CONFLICT_FACTION", new object[]
				{
					this.lang.Get(StringUtils.ToLowerCaseUnderscoreSeperated(currentPlayer.Faction.ToString()))
				});
				if (currentPlayer.Squad != null)
				{
					base.GetElement<UXLabel>("LabelSquadConfirm").Text = this.lang.Get("ACCOUNT_CONFLICT_GUILD_NAME", new object[]
					{
						currentPlayer.Squad.SquadName
					});
				}
				else
				{
					base.GetElement<UXLabel>("LabelSquadConfirm").Text = this.lang.Get("ACCOUNT_CONFLICT_NO_GUILD");
				}
				base.GetElement<UXLabel>("LabelBodyConfirm").Text = this.lang.Get(this.AppendStringWithProviderId("ACCOUNT_CONFLICT_CONFIRM_OVERWRITE"));
				base.GetElement<UXLabel>("LabelBtnConfirm").Text = this.lang.Get("ACCOUNT_CONFLICT_OVERWRITE");
			}
			else if (this.playerIdToConfirm == this.conflictingPlayerId)
			{
				base.GetElement<UXLabel>("LabelCallSignConfirm").Text = this.lang.Get("ACCOUNT_CONFLICT_CALL_SIGN", new object[]
				{
					this.conflictingPlayerName
				});
				base.GetElement<UXLabel>("LabelBasePtsConfirm").Text = this.lang.Get("ACCOUNT_CONFLICT_PLAYER_RATING", new object[]
				{
					this.conflictingPlayerMedals
				});
				base.GetElement<UXLabel>("LabelFactionConfirm").Text = this.lang.Get("ACCOUNT_CONFLICT_FACTION", new object[]
				{
					this.lang.Get(StringUtils.ToLowerCaseUnderscoreSeperated(this.conflictingPlayerFaction.ToString()))
				});
				if (this.conflictingPlayerSquad != null)
				{
					base.GetElement<UXLabel>("LabelSquadConfirm").Text = this.lang.Get("ACCOUNT_CONFLICT_GUILD_NAME", new object[]
					{
						this.conflictingPlayerSquad.SquadName
					});
				}
				else
				{
					base.GetElement<UXLabel>("LabelSquadConfirm").Text = this.lang.Get("ACCOUNT_CONFLICT_NO_GUILD");
				}
				base.GetElement<UXLabel>("LabelBodyConfirm").Text = this.lang.Get(this.AppendStringWithProviderId("ACCOUNT_CONFLICT_CONFIRM_LOAD"));
				base.GetElement<UXLabel>("LabelBtnConfirm").Text = this.lang.Get("ACCOUNT_CONFLICT_LOAD");
			}
			base.GetElement<UXLabel>("LabelConfirm").Text = this.lang.Get("ACCOUNT_CONFLICT_CONFIRM_TITLE");
			base.GetElement<UXLabel>("LabelBtnBack").Text = this.lang.Get("ACCOUNT_CONFLICT_CONFIRM_CANCEL");
			// OnClicked is assigned rather than added to, so entering this state again does not
			// stack callbacks.
			base.GetElement<UXButton>("ButtonBack").OnClicked = new UXButtonClickedDelegate(this.OnCancelClicked);
			base.GetElement<UXButton>("ButtonConfirm").OnClicked = new UXButtonClickedDelegate(this.OnConfirmClicked);
		}

		private void OnCancelClicked(UXButton button)
		{
			// Clearing the choice before returning to selection means no earlier choice carries
			// over.
			this.playerIdToConfirm = null;
			this.ConfirgureToSelectionState();
		}

		private void OnConfirmClicked(UXButton button)
		{
			// Overwrite path: sets OverrideExistingAccountRegistration on the command's request
			// arguments, re-sends them through the account sync controller and closes the screen.
			if (this.playerIdToConfirm == Service.Get<CurrentPlayer>().PlayerId)
			{
				RegisterExternalAccountRequest requestArgs = this.command.RequestArgs;
				requestArgs.OverrideExistingAccountRegistration = true;
				Service.Get<IAccountSyncController>().RegisterExternalAccount(requestArgs);
				this.Close(true);
				return;
			}
			// Load path: asks the controller to load the conflicting account with its stored ID
			// and secret, and leaves the screen open.
			if (this.playerIdToConfirm == this.conflictingPlayerId)
			{
				Service.Get<IAccountSyncController>().LoadAccount(this.conflictingPlayerId, this.conflictingPlayerSecret);
			}
		}

		private void OnSelectAccountClicked(UXButton button)
		{
			// The Tag was set to a player ID by ConfirgureToSelectionState.
			string playerIdToUse = button.Tag as string;
			this.ConfigureToConfirmState(playerIdToUse);
		}

		/// <summary>
		/// Adds a provider suffix to a localization key, e.g. ACCOUNT_CONFLICT_CONFIRM_LOAD with
		/// GOOGLEPLAY becomes ACCOUNT_CONFLICT_CONFIRM_LOAD_GOOGLEPLAY. Any other provider returns
		/// the key unchanged.
		/// </summary>
		private string AppendStringWithProviderId(string key)
		{
			switch (this.command.RequestArgs.Provider)
			{
			case AccountProvider.FACEBOOK:
				key += "_FACEBOOK";
				break;
			case AccountProvider.GAMECENTER:
				key += "_GAMECENTER";
				break;
			case AccountProvider.GOOGLEPLAY:
				key += "_GOOGLEPLAY";
				break;
			}
			return key;
		}
	}
}
