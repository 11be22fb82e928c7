/*
 * Bootstraps the game from Unity's lifecycle: Awake registers the engine, Start builds each
 * service in turn, and Update feeds frame time to the view time engine. Constructors such as
 * BuildingController's register with Service and fetch services made before them, so the order in
 * Start is a dependency order and moving a line above what it needs makes its Service.Get fail.
 */
using StaRTS.Assets;
using StaRTS.Audio;
using StaRTS.Chat;
using StaRTS.Chat.Utils;
using StaRTS.Externals.AdColony;
using StaRTS.Externals.BI;
using StaRTS.Externals.Crittercism;
using StaRTS.Externals.EnvironmentManager;
using StaRTS.Externals.Manimal;
using StaRTS.Externals.Tapjoy;
using StaRTS.Main.Controllers;
using StaRTS.Main.Controllers.Entities;
using StaRTS.Main.Controllers.Entities.Systems;
using StaRTS.Main.Controllers.GameStates;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Models.Squad;
using StaRTS.Main.Models.Static;
using StaRTS.Main.Utils.Events;
using StaRTS.Main.Views.Cameras;
using StaRTS.Main.Views.UserInput;
using StaRTS.Utils.Core;
using StaRTS.Utils.Diagnostics;
using StaRTS.Utils.Scheduling;
using System;
using UnityEngine;

namespace StaRTS.Main.Bootstrap
{
    /// <summary>
    /// The game's start: the one behaviour of the first scene. It creates the services and sets
    /// them going, and each frame it advances view time.
    /// </summary>
    public class Engine : MonoBehaviour
    {
        private const string LOCALE = "en-US";
        /// <summary>
        /// Environment variable that, when set, replaces SERVER_DEFAULT as the server's base
        /// address.
        /// </summary>
        private const string SERVER_SETTING = "STARTS_SERVER_URL";
        private const string SERVER_DEFAULT = "http://127.0.0.1:8700/";
        private ViewTimeEngine viewTimeEngine;

        private void Awake()
        {
            Service.Set<Engine>(this);
        }

        private void Start()
        {
            new Logger();
            new EventManager();
            // Kept in a field because Update drives it; EntityController, SupportController and
            // CampaignController register observers with it in their constructors, so it must come
            // first.
            this.viewTimeEngine = new ViewTimeEngine();
            new ViewTimerManager();
            new Lang(LOCALE);
            new StaticDataController();
            new EntityController();
            new EntityFactory();
            new CompanionController();
            // Needs EntityController to exist; from then on the companion system is stepped with
            // the simulation.
            Service.Get<EntityController>().AddSimSystem(new CompanionSystem());
            new GameStateMachine().SetState(new HomeState());
            new CrittercismController().Init();
            // Trailing slashes are trimmed before /batch is appended, so a base with or without a
            // final slash gives the same endpoint.
            new ServerAPI((Environment.GetEnvironmentVariable(SERVER_SETTING) ?? SERVER_DEFAULT).TrimEnd('/') + "/batch");
            new CurrentPlayer();
            new BuildingUpgradeCatalog();
            new TroopUpgradeCatalog();
            new StarshipUpgradeCatalog();
            new BuildingLookupController();
            // Its constructor builds the board from CurrentPlayer's buildings through
            // EntityController, EntityFactory and IDataController, so all of them must already
            // exist.
            new BuildingController();
            new SupportController();
            new PvpManager();
            new ChatExternalUtils();
            new ChatServicesManager();
            new U2UNotificationHandler();
            new AssetManager();
            new HoloController();
            new CameraManager();
            new UserInputInhibitor();
            new ScreenController();
            new UXController();
            new TournamentController();
            new CampaignController();
            new RewardManager();
            new ServerPlayerPrefs();
            new BILoggingController();
            new LeaderboardController();
            new SquadManager().Init();
            new EnvironmentController();
            new AdColonyController();
            new TapjoyManager();
            new AudioManager();
            new AccountSyncController();
            new SocialDataController();
            new NeighborVisitManager();
            Service.Get<Logger>().Debug("Engine started");
        }

        private void Update()
        {
            // Unity runs Start before the first Update, so the field is set; deltaTime is in
            // seconds, which EntityController turns into milliseconds.
            this.viewTimeEngine.OnUpdate(Time.deltaTime);
        }
    }
}
