/*
 * Checks that the blur camera's effect builds up one material pass per frame, counted on the
 * RenderTexture that the stub Screen exposes. StartBlur redirects the main camera into a texture,
 * and StopBlur hands drawing back to it.
 */
using StaRTS.Main.Views.Cameras;
using StaRTS.Utils.Core;
using UnityEngine;
using Xunit;

namespace StaRTS.Tests
{
    public class BlurCameraTests
    {
        [Fact]
        public void StartBlurBlursALittleMoreEachFrameUntilDoneAndStopBlurStops()
        {
            Game.Start();
            CameraManager cameras = Service.Get<CameraManager>();
            Assert.True(cameras.UXCleanCamera.Camera.enabled && cameras.UXCleanCamera.ReceiveEvents);
            cameras.BlurCamera.StartBlur();
            Assert.NotNull(cameras.MainCamera.Camera.targetTexture);
            Game.Run(Game.Frame);
            // The snapshot is taken, and the scene behind is no longer rendered.
            Assert.Equal(0, Screen.image.Passes);
            Assert.False(cameras.MainCamera.Camera.enabled);
            // Each later frame adds one pass, up to seven. Three further frames leave the count at
            // seven.
            for (int pass = 1; pass <= 7; pass++)
            {
                Game.Run(Game.Frame);
                Assert.Equal(pass, Screen.image.Passes);
            }
            Game.Run(Game.Frame * 3);
            Assert.Equal(7, Screen.image.Passes);
            cameras.BlurCamera.StopBlur();
            Game.Run(Game.Frame);
            Assert.False(cameras.BlurCamera.IsRendering());
            Assert.True(cameras.MainCamera.Camera.enabled);
            // StopBlur takes effect on the next frame: the main camera draws again, and the image
            // carries no passes.
            Assert.Equal(0, Screen.image.Passes);
        }
    }
}
