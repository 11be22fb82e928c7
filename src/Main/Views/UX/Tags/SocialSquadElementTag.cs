/*
 * Carries data and UI references for one list row. It holds a squad entity and a player
 * leaderboard entry, plus public fields for the connect area, squad details, medals, tournament
 * medals, the friend texture and background sprites. Unlike the member tag, it uses public fields
 * rather than properties, so reads and writes go straight to storage.
 */
using StaRTS.Main.Models.Leaderboard;
using StaRTS.Main.Models.Squad.SquadEntities;
using StaRTS.Main.Views.UX.Elements;

namespace StaRTS.Main.Views.UX.Tags
{
	public class SocialSquadElementTag
	{
		/// <summary>
		/// Both data fields can be set on one tag; nothing here requires either to be non-null.
		/// </summary>
		public SquadEntity SquadData;

		public PlayerLBEntity PlayerData;

		public UXElement FBContainer;

		public UXSprite ConnectFBSprite;

		public UXLabel ConnectFBLabel;

		public UXButton ConnectBtn;

		public UXLabel ConnectBtnLabel;

		public UXElement SquadContainer;

		public UXElement ButtonContainer;

		public UXButton BackBtn;

		public UXButton RequestBtn;

		public UXLabel RequestBtnLabel;

		public UXButton InfoBtn;

		public UXLabel InfoBtnLabel;

		public UXButton SoloBtn;

		public UXLabel SoloBtnLabel;

		public UXLabel SquadNameLabel;

		public UXLabel SquadPlanetLabel;

		public UXLabel SquadRankLabel;

		public UXLabel SquadScoreLabel;

		public UXLabel SquadTypeLabel;

		public UXLabel SquadMembersLabel;

		public UXSprite SquadFactionSprite;

		public UXSprite SquadSymbolSprite;

		public UXElement MedalGroup;

		public UXLabel MedalLabel;

		public UXSprite TournamentMedalSprite;

		public UXElement TournamentMedalGroup;

		public UXLabel TournamentMedalLabel;

		public UXLabel MemberNameLabel;

		public UXTexture FriendTexture;

		public UXSprite CommunitySprite;

		public UXSprite ScrollArrowSprite;

		public UXLabel AttackLabel;

		public UXLabel DefenseLabel;

		/// <summary>
		/// Position starts at 0 and SquadItemName at null until set.
		/// </summary>
		public int Position;

		public string SquadItemName;

		public UXSprite ButtonArrow;

		public UXSprite LeaderBoardBg;

		public UXSprite SquadButtonsBGSprite;

		public UXSprite SquadButtonsArrowSprite;

		public UXTexture LeaderBoardPlanetBg;

		public SocialSquadElementTag()
		{
		}
	}
}
