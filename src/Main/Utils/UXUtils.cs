using StaRTS.Main.Views.UX.Elements;
using StaRTS.Utils.Core;
using UnityEngine;

namespace StaRTS.Main.Utils
{
	/// <summary>
	/// Fills the parts that many screens share.
	/// </summary>
	public static class UXUtils
	{
		/// <summary>
		/// Fills a cost group: one label a currency (LabelCredits, LabelMaterials, LabelCrystals, and
		/// LabelContraband when a contraband cost is given), shown only when that currency is
		/// charged. With an item uid the group is the one inside that grid item.
		/// </summary>
		public static void SetupCostElements(UXFactory screen, string costGroup, string itemUid, int credits, int materials, int crystals, int? contraband)
		{
			GameObject group = (itemUid == null) ? screen.GetElement<UXElement>(costGroup).Root : UXFactory.Find(screen.GetElement<UXElement>(itemUid).Root, costGroup);
			UXUtils.SetupCost(screen, group, "LabelCredits", credits);
			UXUtils.SetupCost(screen, group, "LabelMaterials", materials);
			UXUtils.SetupCost(screen, group, "LabelCrystals", crystals);
			if (contraband.HasValue)
			{
				UXUtils.SetupCost(screen, group, "LabelContraband", contraband.Value);
			}
		}

		private static void SetupCost(UXFactory screen, GameObject group, string name, int amount)
		{
			UXLabel label = screen.Wrap<UXLabel>(UXFactory.Find(group, name));
			label.Text = Service.Get<Lang>().ThousandsSeparated(amount);
			label.Visible = (amount > 0);
		}
	}
}
