using StaRTS.Main.Models.Leaderboard;
using StaRTS.Main.Models.Squads;
using StaRTS.Main.Views.UX.Elements;

namespace StaRTS.Main.Views.UX.Tags
{
	/// <summary>
	/// Per-entry holder for squad, leaderboard player or invite rows; which data field is set
	/// depends on the list being shown, and the others may stay null.
	/// </summary>
	public class SocialSquadElementTag
	{
		public Squad SquadData;

		public PlayerLBEntity PlayerData;

		public SquadInvite InviteData;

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

		public UXLabel SquadNameLabel;

		public UXLabel SquadPlanetLabel;

		public UXLabel SquadRankLabel;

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

		public UXLabel AttackLabel;

		public UXLabel DefenseLabel;

		/// <summary>
		/// Index of the entry within its list.
		/// </summary>
		public int Position;

		public string SquadItemName;

		public UXSprite ButtonArrow;

		public UXSprite LeaderBoardBg;

		public UXTexture LeaderBoardPlanetBg;

		public SocialSquadElementTag()
		{
		}
	}
}
