/*
 * Holds string constants for a squad building screen: names of elements looked up in its layout,
 * plus format patterns for troop counts and increases.
 */
namespace StaRTS.Main.Views.UX.Consts
{
	public class SquadBuildingScreenConstants
	{
		public const string TROOP_PREFIX = "troops_";

		/// <summary>
		/// A composite format pattern: a count of 5 gives "x5".
		/// </summary>
		public const string TROOP_COUNT_TEXT = "x{0}";

		/// <summary>
		/// A composite format pattern: a value of 3 gives "+3".
		/// </summary>
		public const string INCREASE_NEXT_LEVEL = "+{0}";

		public const string BUILDING_HEADER_LABEL = "LabelSquadBuildingHeader";

		public const string BUILDING_DESC_LABEL = "LabelSquadInfoDescription";

		public const string TIME_LABEL = "LabelTime";

		public const string UPGRADE_TIME_LABEL = "LabelUpgradeTime";

		public const string BUILDING_SPRITE = "SpriteSquadBuilding";

		public const string SQUAD_SPRITE = "SpriteSquadIcon";

		public const string REQUEST_TROOPS_BTN = "BtnRequestTroops";

		public const string REQUEST_TROOPS_BTN_LABEL = "LabelBtnRequestTroops";

		public const string CREATE_SQUAD_BTN = "BtnCreateSquad";

		public const string CREATE_SQUAD_BTN_LABEL = "LabelBtnCreateSquad";

		public const string JOIN_SQUAD_BTN = "BtnJoinSquad";

		public const string JOIN_SQUAD_BTN_LABEL = "LabelBtnJoinSquad";

		public const string PAY_BTN = "BtnPay";

		public const string COST = "Cost";

		public const string COST_LABEL = "CostLabel";

		/// <summary>
		/// Bars 1 and 2 use the same pBar{n}, LabelpBar{n}, LabelpBar{n}Current, LabelpBar{n}Next,
		/// pBarCurrent{n} and pBarNext{n} names that BuildingUpgradeScreen builds with
		/// string.Format.
		/// </summary>
		public const string PBAR_HP = "pBar1";

		public const string PBAR_HP_LABEL = "LabelpBar1";

		public const string PBAR_HP_CURRENT_LABEL = "LabelpBar1Current";

		public const string PBAR_HP_NEXT_LABEL = "LabelpBar1Next";

		public const string PBAR_HP_CURRENT = "pBarCurrent1";

		public const string PBAR_HP_NEXT = "pBarNext1";

		public const string PBAR_STORE = "pBar2";

		public const string PBAR_STORE_LABEL = "LabelpBar2";

		public const string PBAR_STORE_CURRENT_LABEL = "LabelpBar2Current";

		public const string PBAR_STORE_NEXT_LABEL = "LabelpBar2Next";

		public const string PBAR_STORE_CURRENT = "pBarCurrent2";

		public const string PBAR_STORE_NEXT = "pBarNext2";

		public const string TROOP_GRID = "SquadDonationsGrid";

		public const string TROOP_GRID_PARENT = "SquadDonations";

		public const string TROOP_GRID_TEMPLATE = "SquadDonationsItemTemplate";

		public const string TROOP_ITEM = "BtnSquadItem";

		public const string TROOP_ITEM_COUNT = "LabelSquadItemCount";

		public const string TROOP_ITEM_SPRITE = "SpriteQueueItemImage";
	}
}
