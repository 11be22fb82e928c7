// Stand-in for the Tapjoy offer wall service: there is no offer wall unless one is set; showing it marks it open.
namespace StaRTS.Externals.Tapjoy
{
    public class TapjoyManager
    {
        public TapjoyManager()
        {
            Instance = this;
        }

        public static TapjoyManager Instance { get; private set; }

        public bool HasOfferWall { get; set; }

        public bool OfferWallOpen { get; private set; }

        public static bool IsEnabled()
        {
            return Instance.HasOfferWall;
        }

        public void ShowOffers()
        {
            this.OfferWallOpen = true;
        }
    }
}
