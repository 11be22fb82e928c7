// Stand-in for the game's Android plug-in activity (a device part, not rebuilt): the one activity instance.
namespace UnityEngine
{
    public class PluginActivity
    {
        private static readonly PluginActivity instance = new PluginActivity();

        /// <summary>Whether the device user is a restricted profile: none is unless a test's own call says so.</summary>
        public bool restrictedProfile;

        public static PluginActivity getInstance()
        {
            return instance;
        }

        public bool isRestrictedProfile()
        {
            return this.restrictedProfile;
        }
    }
}
