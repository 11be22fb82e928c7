/*
 * Controls a loading spinner found through a UXFactory. Init must run before ShowLoader or
 * HideLoader, because it looks up the spinner element, sets the localized loading text and leaves
 * the spinner hidden. The factory is kept in a protected field for subclasses.
 */
using StaRTS.Main.Views.UX.Elements;
using StaRTS.Utils;
using StaRTS.Utils.Core;

namespace StaRTS.Main.Views.UX.Screens.ScreenHelpers
{
    public class LoadingIndicator
    {
        private const string LOADING_PANEL = "WidgetLoadingSpinner";

        private const string LOADING_LABEL = "LabelLoading";

        protected UXElement loadingElement;

        protected UXFactory uxFactory;

        public LoadingIndicator(UXFactory uxFactory)
        {
            this.uxFactory = uxFactory;
        }

        public void Init()
        {
            this.loadingElement = this.uxFactory.GetElement<UXElement>("WidgetLoadingSpinner");
            UXLabel loadingLabel = this.uxFactory.GetElement<UXLabel>("LabelLoading");
            loadingLabel.Text = Service.Get<Lang>().Get("s_Loading");
            this.HideLoader();
        }

        public void ShowLoader()
        {
            this.loadingElement.Visible = true;
        }

        public void HideLoader()
        {
            this.loadingElement.Visible = false;
        }
    }
}
