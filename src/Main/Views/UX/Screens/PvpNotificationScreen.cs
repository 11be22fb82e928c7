/*
 * Builds a battle report for a list of PvP battles. The constructor sums, over all battles, the
 * player's medal change and the tournament rating change for battles in the current tournament.
 * Medals are recomputed from attack and defense ratings before and after each battle's deltas.
 * When loaded, the screen shows these totals and a title and body chosen by whether the player
 * attacked. It also shows one grid row per battle with the opponent, elapsed time and per-battle
 * deltas. The OK button closes the screen, and destroying it clears the grid.
 */
using StaRTS.Externals.Manimal;
using StaRTS.Main.Controllers;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Models.Player.Misc;
using StaRTS.Main.Utils;
using StaRTS.Main.Views.UX.Elements;
using StaRTS.Utils;
using StaRTS.Utils.Core;
using System.Collections.Generic;

namespace StaRTS.Main.Views.UX.Screens
{
    public class PvpNotificationScreen : ClosableScreen
    {
        private const string OKAY_BUTTON = "BtnPrimary";

        private const string OKAY_TEXT = "LabelBtnPrimary";

        private const string LABEL_TITLE = "LabelTitle";

        private const string LABEL_BODY = "LabelBody";

        private const string LABEL_MEDALS = "LabelMedalResult";

        private const string LABEL_TOURNAMENT_RATING = "LabelCampaignPointResult";

        private const string GROUP_TOURNAMENT_RATING = "CampaignPointResult";

        private const string GRID_BATTLE_LIST = "GridBattleList";

        private const string GRID_TEMPLATE = "ItemBattleResult";

        private const string GRID_LABEL_LVL = "LabelOpponentLevel";

        private const string GRID_LABEL_NAME = "LabelOpponentName";

        private const string GRID_LABEL_TIME = "LabelBattleTime";

        private const string GRID_LABEL_MEDALS = "LabelMedalCount";

        private const string GRID_LABEL_TOURNAMENT_RATING = "LabelCampaignPoints";

        private const string GRID_GROUP_TOURNAMENT_RATING = "CampaignPoints";

        private UXGrid grid;

        private List<BattleEntry> battles;

        /// <summary>
        /// Sum of per-battle medal changes, each being medals after minus medals before; this can
        /// be negative.
        /// </summary>
        private int totalPvpRatingDelta;

        /// <summary>
        /// Sum of TournamentRatingDelta over battles in the current tournament only; a total of
        /// zero hides the summary group.
        /// </summary>
        private int totalTournamentRatingDelta;

        /// <summary>
        /// True when the battle's AttackerID equals the player's id. It picks which participant's
        /// ratings count, and InitUI reads it for the title and body.
        /// </summary>
        private bool playerIsAttacker;

        public PvpNotificationScreen(List<BattleEntry> newBattles) : base("gui_battle_report")
        {
            CurrentPlayer currentPlayer = Service.Get<CurrentPlayer>();
            this.battles = newBattles;
            TournamentController tournamentController = Service.Get<TournamentController>();
            for (int i = 0; i < this.battles.Count; i++)
            {
                BattleEntry battleEntry = this.battles[i];
                // This flag is overwritten on each pass, so the title follows the last battle's
                // value only; each row sets it again for its own battle.
                this.playerIsAttacker = (battleEntry.AttackerID == currentPlayer.PlayerId);
                BattleParticipant battleParticipant = this.playerIsAttacker ? battleEntry.Attacker : battleEntry.Defender;
                // The medal change comes from ratings, not a stored count. For example, if
                // CalcuateMedals gives 1200 before and 1185 after applying both deltas, -15 is
                // added to the total.
                int medalsBefore = GameUtils.CalcuateMedals(battleParticipant.AttackRating, battleParticipant.DefenseRating);
                int medalsAfter = GameUtils.CalcuateMedals(battleParticipant.AttackRating + battleParticipant.AttackRatingDelta, battleParticipant.DefenseRating + battleParticipant.DefenseRatingDelta);
                this.totalPvpRatingDelta += medalsAfter - medalsBefore;
                // Only battles in the current tournament add tournament points, so older battles
                // contribute nothing.
                if (tournamentController.IsBattleInCurrentTournament(battleEntry))
                {
                    this.totalTournamentRatingDelta += battleParticipant.TournamentRatingDelta;
                }
            }
        }

        public override void OnDestroyElement()
        {
            // The grid is assigned only in InitUI, so it is still null if the screen is destroyed
            // before loading.
            if (this.grid != null)
            {
                this.grid.Clear();
                this.grid = null;
            }
            base.OnDestroyElement();
        }

        protected override void OnScreenLoaded()
        {
            this.InitButtons();
            this.InitUI();
        }

        private void InitUI()
        {
            base.GetElement<UXButton>("BtnPrimary").OnClicked = new UXButtonClickedDelegate(this.OnCloseButtonClicked);
            base.GetElement<UXLabel>("LabelBtnPrimary").Text = this.lang.Get("OK");
            string title = this.playerIsAttacker ? this.lang.Get("PVP_YOU_ATTACKED_TITLE") : this.lang.Get("PVP_ATTACKED_TITLE");
            // The body string takes the number of battles as its only format argument.
            string body = this.playerIsAttacker ? this.lang.Get("PVP_YOU_ATTACKED_DESC", new object[]
            {
                this.battles.Count
            }) : this.lang.Get("PVP_ATTACK_DESC", new object[]
            {
                this.battles.Count
            });
            base.GetElement<UXLabel>("LabelTitle").Text = title;
            base.GetElement<UXLabel>("LabelBody").Text = body;
            UXLabel medalsLabel = base.GetElement<UXLabel>("LabelMedalResult");
            // Zero counts as gained. A loss is shown as a positive number with the lost text, so a
            // total of -15 displays 15.
            if (this.totalPvpRatingDelta >= 0)
            {
                medalsLabel.Text = this.lang.Get("PVP_MEDALS_GAINED", new object[]
                {
                    this.totalPvpRatingDelta
                });
            }
            else
            {
                medalsLabel.Text = this.lang.Get("PVP_MEDALS_LOST", new object[]
                {
                    -this.totalPvpRatingDelta
                });
            }
            // This checks the net sum, so per-battle changes that cancel out to zero hide the
            // group.
            bool showTournamentRating = this.totalTournamentRatingDelta != 0;
            base.GetElement<UXElement>("CampaignPointResult").Visible = showTournamentRating;
            if (showTournamentRating)
            {
                string deltaString = LangUtils.GetDeltaString(this.totalTournamentRatingDelta);
                base.GetElement<UXLabel>("LabelCampaignPointResult").Text = this.lang.Get("TOURNAMENT_RATING_DELTA", new object[]
                {
                    deltaString
                });
            }
            this.grid = base.GetElement<UXGrid>("GridBattleList");
            this.grid.SetTemplateItem("ItemBattleResult");
            TournamentController tournamentController = Service.Get<TournamentController>();
            for (int i = 0; i < this.battles.Count; i++)
            {
                BattleEntry battleEntry = this.battles[i];
                this.playerIsAttacker = (battleEntry.AttackerID == Service.Get<CurrentPlayer>().PlayerId);
                // The row name joins the opponent's id with the row index, so two battles against
                // the same opponent still get distinct names.
                string itemName = (this.playerIsAttacker ? battleEntry.DefenderID : battleEntry.AttackerID) + i;
                UXElement item = this.grid.CloneTemplateItem(itemName);
                BattleParticipant battleParticipant = this.playerIsAttacker ? battleEntry.Attacker : battleEntry.Defender;
                int medalsBefore = GameUtils.CalcuateMedals(battleParticipant.AttackRating, battleParticipant.DefenseRating);
                int medalsAfter = GameUtils.CalcuateMedals(battleParticipant.AttackRating + battleParticipant.AttackRatingDelta, battleParticipant.DefenseRating + battleParticipant.DefenseRatingDelta);
                int medalsDelta = medalsAfter - medalsBefore;
                string medalsDeltaString = LangUtils.GetDeltaString(medalsDelta);
                // The level column uses the opponent's medals after the battle.
                BattleParticipant opponent = this.playerIsAttacker ? battleEntry.Defender : battleEntry.Attacker;
                int opponentMedals = GameUtils.CalcuateMedals(opponent.AttackRating + opponent.AttackRatingDelta, opponent.DefenseRating + opponent.DefenseRatingDelta);
                this.grid.GetSubElement<UXLabel>(itemName, "LabelOpponentLevel").Text = opponentMedals.ToString();
                this.grid.GetSubElement<UXLabel>(itemName, "LabelOpponentName").Text = (this.playerIsAttacker ? battleEntry.Defender.PlayerName : battleEntry.Attacker.PlayerName);
                this.grid.GetSubElement<UXLabel>(itemName, "LabelMedalCount").Text = medalsDeltaString;
                // Seconds elapsed since the battle started, measured against server time, are
                // formatted and then placed in the localized time-ago text.
                string timeLabelFromSeconds = GameUtils.GetTimeLabelFromSeconds((int)(ServerTime.Time - battleEntry.StartServerTime));
                this.grid.GetSubElement<UXLabel>(itemName, "LabelBattleTime").Text = this.lang.Get("TIME_AGO", new object[]
                {
                    timeLabelFromSeconds
                });
                // Per-row points show only for a nonzero delta in the current tournament, matching
                // the battles the constructor totals.
                bool showTournamentPoints = battleParticipant.TournamentRatingDelta != 0 && tournamentController.IsBattleInCurrentTournament(battleEntry);
                this.grid.GetSubElement<UXElement>(itemName, "CampaignPoints").Visible = showTournamentPoints;
                if (showTournamentPoints)
                {
                    string tournamentDeltaString = LangUtils.GetDeltaString(battleParticipant.TournamentRatingDelta);
                    this.grid.GetSubElement<UXLabel>(itemName, "LabelCampaignPoints").Text = tournamentDeltaString;
                }
                // Rows are added at their battle index, keeping the list order; RepositionItems
                // then lays them out after the loop.
                this.grid.AddItem(item, i);
            }
            this.grid.RepositionItems();
        }
    }
}
