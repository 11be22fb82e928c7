/*
 * Shows a modal scroll list with one age card for each age from the minimum to the maximum.
 * Pressing OK closes the screen with the age on the centered card. The OK button stays disabled
 * until a drag ends with a card centered. That card is found by matching card roots and reading
 * the age stored in its Tag.
 */
using StaRTS.Main.Controllers;
using StaRTS.Main.Models;
using StaRTS.Main.Utils;
using StaRTS.Main.Views.UX.Elements;
using StaRTS.Utils.Core;
using UnityEngine;

namespace StaRTS.Main.Views.UX.Screens
{
	public class AgeGateScreen : AlertScreen
	{
		private const string AGE_ITEM_TEMPLATE = "AgeCard";

		private const string AGE_ITEM_LABEL = "LabelAgeCard";

		private UICenterOnChild centerOnChild;

		private UIScrollView scrollList;

		private int selectedAge;

		private Vector3 thisFrameMomentum;

		public AgeGateScreen(OnScreenModalResult onClose) : base(true, null, null)
		{
			this.thisFrameMomentum = Vector3.zero;
			this.selectedAge = GameConstants.AGE_GATE_DEFAULT_AGE;
			base.OnModalResult = onClose;
		}

		protected override void SetupControls()
		{
			this.ageGroup.Visible = true;
			// UICenterOnChild is added when missing so the grid snaps a card to the center, and
			// OnScrollChanged reads that centered card.
			this.centerOnChild = this.ageGrid.Root.GetComponent<UICenterOnChild>();
			if (this.centerOnChild == null)
			{
				this.centerOnChild = this.ageGrid.Root.AddComponent<UICenterOnChild>();
			}
			this.titleLabel.Text = this.lang.Get("AGE_GATE_SCREEN_TITLE");
			this.ageDescLabel.Text = this.lang.Get("AGE_GATE_SCREEN_DESC");
			this.agePrimaryButtonLabel.Text = this.lang.Get("OK");
			this.agePrimaryButton.OnClicked = new UXButtonClickedDelegate(this.OnConfirmButtonClicked);
			this.ageGrid.SetTemplateItem("AgeCard");
			for (int i = GameConstants.AGE_GATE_MIN_AGE; i <= GameConstants.AGE_GATE_MAX_AGE; i++)
			{
				string name = i.ToString();
				UXElement card = this.ageGrid.CloneTemplateItem(name);
				card.Tag = i;
				UXLabel cardLabel = this.ageGrid.GetSubElement<UXLabel>(name, "LabelAgeCard");
				cardLabel.Text = name;
				this.ageGrid.AddItem(card, i);
			}
			this.ageGrid.RepositionItems();
			// Cards are added in ascending order from the minimum age, so this offset is the index
			// of the default age's card.
			this.ageGrid.Scroll(this.selectedAge - GameConstants.AGE_GATE_MIN_AGE);
			this.ageGrid.OnDragFinished = new UXDragFinishedDelegate(this.OnScrollChanged);
			this.scrollList = this.ageGrid.Root.transform.parent.GetComponent<UIScrollView>();
			this.scrollList.onDragFinished += new UIScrollView.OnDragFinished(this.AfterCenterOnList);
			this.agePrimaryButton.Enabled = false;
		}

		private void OnScrollChanged(AbstractUXList list)
		{
			this.thisFrameMomentum = list.Root.transform.parent.GetComponent<UIScrollView>().currentMomentum;
			GameObject centeredObject = this.centerOnChild.centeredObject;
			if (centeredObject != null)
			{
				// The age stays 0 when no card matches the centered object, and the button is then
				// disabled.
				int age = 0;
				for (int i = 0; i < this.ageGrid.Count; i++)
				{
					UXElement item = this.ageGrid.GetItem(i);
					if (item.Root == centeredObject)
					{
						age = (int)item.Tag;
						break;
					}
				}
				if (this.selectedAge != age)
				{
					this.selectedAge = age;
				}
				this.agePrimaryButton.Enabled = (this.selectedAge > 0);
			}
		}

		private void AfterCenterOnList()
		{
			// Puts back the momentum that OnScrollChanged recorded when the scroll view reports
			// that its drag has finished.
			this.scrollList.currentMomentum = this.thisFrameMomentum;
		}

		private void OnConfirmButtonClicked(UXButton button)
		{
			base.Close(this.selectedAge);
		}
	}
}
