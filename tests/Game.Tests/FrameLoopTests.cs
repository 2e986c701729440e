using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class FrameLoopTests : TestWorld
    {
        [Fact]
        public void BootSplashWaitsThenShowsItsChildAndLoadsBoot()
        {
            bool bootBuilt = false;
            EngineHost.RegisterScene("Boot", () => { bootBuilt = true; new GameObject("BootRoot"); });

            var splash = new GameObject("Splash");
            var child = new GameObject("SplashImage");
            child.transform.SetParent(splash.transform);
            child.SetActive(false);
            splash.AddComponent<BootSplash>();

            Assert.Same(splash.GetComponent<BootSplash>(), SingletonMonoBehaviour<BootSplash>.Instance);
            RunSeconds(0.6f);
            Assert.False(child.activeSelf);
            Assert.False(bootBuilt);

            RunSeconds(0.3f);
            Assert.True(child.activeSelf);
            Assert.True(bootBuilt);
            Assert.Equal("Boot", SceneManager.GetSceneAt(SceneManager.sceneCount - 1).name);
        }
    }
}
