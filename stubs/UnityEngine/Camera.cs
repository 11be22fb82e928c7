// Stand-in for the Unity engine's Camera: a component with its drawing order and target; each frame an enabled camera "renders" (blank images) and calls OnRenderImage on its object, whose output for a camera with no target goes to the screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private static readonly List<Camera> cameras = new List<Camera>();

        public float depth;

        public RenderTexture targetTexture;

        public Camera()
        {
            cameras.Add(this);
        }

        internal override void OnRemoved()
        {
            cameras.Remove(this);
        }

        /// <summary>Renders every enabled camera in depth order: its image goes to its target texture, through OnRenderImage when its object has one.</summary>
        internal static void RenderAll()
        {
            Screen.image = new RenderTexture(0, 0, 0);
            List<Camera> active = cameras.FindAll(c => c.enabled && !c.gameObject.Destroyed && c.gameObject.activeInHierarchy);
            active.Sort((a, b) => a.depth.CompareTo(b.depth));
            foreach (Camera camera in active)
            {
                RenderTexture image = new RenderTexture(0, 0, 0);
                MonoBehaviour[] effects = System.Array.FindAll(camera.gameObject.GetComponents<MonoBehaviour>(), b => b.enabled);
                if (effects.Length == 0)
                {
                    Graphics.Blit(image, camera.targetTexture);
                }
                foreach (MonoBehaviour effect in effects)
                {
                    PlayerLoop.SendMessage(effect, "OnRenderImage", image, camera.targetTexture ?? Screen.image);
                }
            }
        }

        internal static void Reset()
        {
            cameras.Clear();
        }
    }
}
