// Stand-in for the AdColony video ad service: no zone has a video unless one is added.
using StaRTS.Utils.Core;
using System.Collections.Generic;

namespace StaRTS.Externals.AdColony
{
    public class AdColonyController
    {
        private readonly HashSet<AdColonyZone> zonesWithVideo = new HashSet<AdColonyZone>();

        public AdColonyController()
        {
            Service.Set<AdColonyController>(this);
        }

        public bool IsVideoAvailable(AdColonyZone zone)
        {
            return this.zonesWithVideo.Contains(zone);
        }

        /// <summary>A video is ready to play in the zone.</summary>
        public void AddVideo(AdColonyZone zone)
        {
            this.zonesWithVideo.Add(zone);
        }
    }
}
