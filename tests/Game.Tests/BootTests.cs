/*
 * Boots the game to the main menu and checks what is ready there: scenes, Steam, the profile and
 * the menu selection. It then creates a campaign through the menus with key presses and checks
 * that a second boot after EngineHost.Reset reads that campaign back.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class BootTests : TestWorld
    {
        [Fact]
        public void BootChainReachesTheMainMenuWithAProfileReady()
        {
            BootToMenu();

            var manager = SingletonMonoBehaviour<GameSceneManager>.Instance;
            Assert.True(manager.IsSceneLoaded("Boot"));
            Assert.True(manager.IsSceneLoaded("SteamPlatform"));
            Assert.True(manager.IsMenuLoaded());
            Assert.True(SingletonMonoBehaviour<SteamManager>.Instance.Initialized);
            var fade = SingletonMonoBehaviour<UIBlackFade>.Instance;
            // No black fade may still be running, and exactly one profile file exists anywhere
            // under Home after the first boot.
            Assert.False(fade.IsFadingIn || fade.IsFadingOut);
            Assert.True(SingletonMonoBehaviour<PlayerProfile>.Instance.IsProfileReady);
            Assert.True(File.Exists(GameSettings.GetSaveFilePath()));
            Assert.Single(Directory.GetFiles(Home, "GladiatorProfile*", SearchOption.AllDirectories));
            var menu = SingletonMonoBehaviour<UIMainMenu>.Instance;
            Assert.True(menu.MainMenuStuff.activeInHierarchy);
            Assert.False(menu.SplashScreenStuff.activeSelf);
            Assert.Same(menu.ToSelect_MainMenuButtons[0], SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector);
        }

        [Fact]
        public void NewCampaignIsSavedAndTheNextBootLoadsIt()
        {
            BootToMenu();
            // Five key presses, one second apart, go through the menu and leave a campaign in slot
            // 1.
            foreach (var key in new[] { KeyCode.Return, KeyCode.Return, KeyCode.DownArrow, KeyCode.Return, KeyCode.Return })
            {
                EngineHost.PressKeys(key);
                RunSeconds(1f);
            }
            var campaign = SingletonMonoBehaviour<PlayerProfile>.Instance.Data.Campaign[0];
            Assert.NotNull(campaign);

            // After EngineHost.Reset the second boot's Campaign[0] must match the created one in
            // difficulty and race, so it comes from the save.
            EngineHost.Reset();
            BootToMenu();
            var loaded = SingletonMonoBehaviour<PlayerProfile>.Instance.Data.Campaign[0];
            Assert.NotNull(loaded);
            Assert.Equal(campaign.Difficulty, loaded.Difficulty);
            Assert.Equal(campaign.MyGladiator.Race, loaded.MyGladiator.Race);
        }
    }
}
