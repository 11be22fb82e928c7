// Stand-in for the Unity engine's audio: blank clips of a length, sources that play them by the player loop's clock (nothing is heard), and the device's audio state.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        private float stopTime;

        public AudioClip clip;

        public float volume = 1f;

        public bool mute;

        public bool isPlaying
        {
            get { return this.clip != null && Time.time < this.stopTime; }
        }

        public void Play()
        {
            this.stopTime = Time.time + this.clip.length;
        }

        public void Stop()
        {
            this.stopTime = Time.time;
        }
    }

    /// <summary>Whether another app of the device plays music; none does unless it is set.</summary>
    public static class AudioSettings
    {
        public static bool otherAudioPlaying { get; set; }
    }
}
