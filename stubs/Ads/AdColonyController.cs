// Stand-in for the AdColony video ad service: no zone has a video unless one is added; opening plays the zone's video (written to the log), which is then used up.
using StaRTS.Main.Utils.Events;
using StaRTS.Utils.Core;
using System.Collections.Generic;
using UnityEngine;

namespace StaRTS.Externals.AdColony
{
    public class AdColonyController : IEventObserver
    {
        private readonly HashSet<AdColonyZone> zonesWithVideo = new HashSet<AdColonyZone>();

        public AdColonyController()
        {
            Service.Set<AdColonyController>(this);
            Service.Get<EventManager>().RegisterObserver(this, EventId.AdColonyOpen, EventPriority.Default);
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

        /// <summary>AdColonyOpen (the cookie names who asked) plays the store zone's video, the one zone there is.</summary>
        public EatResponse OnEvent(EventId id, object cookie)
        {
            if (this.zonesWithVideo.Remove(AdColonyZone.Store))
            {
                Debug.Log("AdColony plays the " + AdColonyZone.Store + " video for " + cookie);
            }
            return EatResponse.NotEaten;
        }
    }
}
