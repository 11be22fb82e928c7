using StaRTS.Main.Controllers;
using StaRTS.Main.Models;
using StaRTS.Main.Models.Player;
using StaRTS.Main.Utils;
using StaRTS.Main.Views.UX.Elements;
using StaRTS.Utils.Core;
using System;

namespace StaRTS.Main.Views.UX.Screens
{
	/// <summary>
	/// Offers crystals for what a purchase lacks: the missing credits and materials, or a free
	/// droid, got by finishing the upgrade that ends first. Taking the offer closes the screen with
	/// the screen itself as the result (the caller's currency flow buys the currency), or, for a
	/// droid, with the finished contract once it is bought; declining closes it with null.
	/// </summary>
	public class PayMeScreen : ClosableScreen
	{
		private const int CURRENCY_PER_CRYSTAL = 100;

		private string title;

		private string message;

		private Contract droidContract;

		public int Credits
		{
			get;
			private set;
		}

		public int Materials
		{
			get;
			private set;
		}

		public int Crystals
		{
			get;
			private set;
		}

		private PayMeScreen(string title, string message, int crystals, OnScreenModalResult onModalResult, object modalResultCookie) : base("gui_pay_me")
		{
			this.title = title;
			this.message = message;
			this.Crystals = crystals;
			base.OnModalResult = onModalResult;
			base.ModalResultCookie = modalResultCookie;
		}

		/// <summary>
		/// Opens the offer when the player lacks credits or materials; returns whether it opened.
		/// One crystal buys each hundred begun of what is missing.
		/// </summary>
		public static bool ShowIfNotEnoughCurrency(int credits, int materials, string purchaseContext, OnScreenModalResult onModalResult)
		{
			CurrentPlayer player = Service.Get<CurrentPlayer>();
			int missingCredits = Math.Max(0, credits - player.CurrentCreditsAmount);
			int missingMaterials = Math.Max(0, materials - player.CurrentMaterialsAmount);
			if (missingCredits == 0 && missingMaterials == 0)
			{
				return false;
			}
			Lang lang = Service.Get<Lang>();
			int crystals = (missingCredits + CURRENCY_PER_CRYSTAL - 1) / CURRENCY_PER_CRYSTAL + (missingMaterials + CURRENCY_PER_CRYSTAL - 1) / CURRENCY_PER_CRYSTAL;
			// Only the currencies that are short are named.
			string message = (missingMaterials == 0) ? "PAYME_CREDITS_DESC" : ((missingCredits == 0) ? "PAYME_MATERIALS_DESC" : "PAYME_CURRENCY_DESC");
			PayMeScreen screen = new PayMeScreen(lang.Get("PAYME_CURRENCY_TITLE"), lang.Get(message, new object[]
			{
				lang.ThousandsSeparated(missingCredits),
				lang.ThousandsSeparated(missingMaterials)
			}), crystals, onModalResult, purchaseContext);
			screen.Credits = missingCredits;
			screen.Materials = missingMaterials;
			Service.Get<ScreenController>().AddScreen(screen);
			return true;
		}

		/// <summary>
		/// Opens the offer when every droid is busy; returns whether it opened.
		/// </summary>
		public static bool ShowIfNoFreeDroids(OnScreenModalResult onModalResult, object modalResultCookie)
		{
			SupportController support = Service.Get<SupportController>();
			if (support.FreeDroids > 0)
			{
				return false;
			}
			Lang lang = Service.Get<Lang>();
			Contract contract = support.FindSoonestBuildingContract();
			PayMeScreen screen = new PayMeScreen(lang.Get("PAYME_DROID_TITLE"), lang.Get("PAYME_DROID_DESC"), GameUtils.SecondsToCrystals(contract.RemainingTime), onModalResult, modalResultCookie);
			screen.droidContract = contract;
			Service.Get<ScreenController>().AddScreen(screen);
			return true;
		}

		protected override void OnScreenLoaded()
		{
			this.InitButtons();
			base.GetElement<UXLabel>("LabelTitle").Text = this.title;
			base.GetElement<UXLabel>("LabelBody").Text = this.message;
			UXUtils.SetupCostElements(this, "Cost", null, 0, 0, this.Crystals, null);
			base.GetElement<UXButton>("BtnPurchase").OnClicked = new UXButtonClickedDelegate(this.OnPurchaseClicked);
		}

		private void OnPurchaseClicked(UXButton button)
		{
			if (this.droidContract == null)
			{
				this.Close(this);
				return;
			}
			this.Close(Service.Get<SupportController>().BuyoutContract(this.droidContract) ? this.droidContract : null);
		}
	}
}
