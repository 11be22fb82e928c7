/*
 * Holds the data and UI controls for one squad member row. It carries a position, an item name,
 * the member entity and a sort parameter, along with labels for name, rank, role, score, donations
 * and stats. It also has a solo button and three numbered buttons with their labels, three
 * tournament score label and sprite pairs, and a planet background texture. Every member is an
 * auto-property with no logic, so callers fill and read them directly.
 */
using StaRTS.Main.Models.Squad.SquadEntities;
using StaRTS.Main.Views.UX.Elements;

namespace StaRTS.Main.Views.UX.Tags
{
	public class SocialMemberElementTag
	{
		public SocialMemberElementTag()
		{
		}

		/// <summary>
		/// A plain int slot; nothing here checks its range.
		/// </summary>
		public int Position
		{
			get;
			set;
		}

		public string MemberItemName
		{
			get;
			set;
		}

		public SquadMemberEntity MemberData
		{
			get;
			set;
		}

		/// <summary>
		/// Not derived from MemberData here, so whoever sets it decides which value it holds.
		/// </summary>
		public int SortParam
		{
			get;
			set;
		}

		public UXLabel MemberNameLabel
		{
			get;
			set;
		}

		public UXLabel MemberRankLabel
		{
			get;
			set;
		}

		public UXLabel MemberRoleLabel
		{
			get;
			set;
		}

		public UXLabel MemberScoreLabel
		{
			get;
			set;
		}

		public UXLabel TroopsDonatedLabel
		{
			get;
			set;
		}

		public UXLabel TroopsReceivedLabel
		{
			get;
			set;
		}

		public UXElement ButtonContainer
		{
			get;
			set;
		}

		/// <summary>
		/// ButtonSolo stands apart from ButtonOne to ButtonThree, and each button has its own label
		/// property below.
		/// </summary>
		public UXButton ButtonSolo
		{
			get;
			set;
		}

		public UXButton ButtonOne
		{
			get;
			set;
		}

		public UXButton ButtonTwo
		{
			get;
			set;
		}

		public UXButton ButtonThree
		{
			get;
			set;
		}

		public UXLabel ButtonSoloLabel
		{
			get;
			set;
		}

		public UXLabel ButtonOneLabel
		{
			get;
			set;
		}

		public UXLabel ButtonTwoLabel
		{
			get;
			set;
		}

		public UXLabel ButtonThreeLabel
		{
			get;
			set;
		}

		public UXLabel VictoriesLabel
		{
			get;
			set;
		}

		public UXLabel TroopsLabel
		{
			get;
			set;
		}

		public UXLabel AttacksWonLabel
		{
			get;
			set;
		}

		public UXLabel DefensesWonLabel
		{
			get;
			set;
		}

		public UXLabel LastLoginTimeLabel
		{
			get;
			set;
		}

		public UXElement ConflictMedalsGroup
		{
			get;
			set;
		}

		/// <summary>
		/// Label and sprite pairs share a suffix from 1 to 3.
		/// </summary>
		public UXLabel TournamentScoreLabel1
		{
			get;
			set;
		}

		public UXSprite TournamentScoreSprite1
		{
			get;
			set;
		}

		public UXLabel TournamentScoreLabel2
		{
			get;
			set;
		}

		public UXSprite TournamentScoreSprite2
		{
			get;
			set;
		}

		public UXLabel TournamentScoreLabel3
		{
			get;
			set;
		}

		public UXSprite TournamentScoreSprite3
		{
			get;
			set;
		}

		public UXTexture PlanetBackgroundTexture
		{
			get;
			set;
		}
	}
}
