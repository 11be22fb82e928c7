// Stand-in for the game's Android plug-in activity (a device part, not rebuilt): the one activity instance.
namespace UnityEngine
{
    public class PluginActivity
    {
        private static readonly PluginActivity instance = new PluginActivity();

        public static PluginActivity getInstance()
        {
            return instance;
        }
    }
}
