using Steamworks;
using Xunit;

namespace Game.Tests
{
    public class AchievementTests : TestWorld
    {
        [Fact]
        public void UnlockedAchievementIsStoredOnSteam()
        {
            UIMainMenu.IsFirstTimeBoot = true;
            BootScenes.Register();
            UnityEngine.SceneManagement.SceneManager.LoadScene("Splash");
            RunSeconds(3f);
            SteamUserStats.GetAchievement(Achievement.MAXLEVEL_ACH.ToString(), out bool before);
            Assert.False(before);

            SingletonMonoBehaviour<AchievementManager>.Instance.UnlockAchievement(Achievement.MAXLEVEL_ACH);
            RunFrames(3);

            SteamUserStats.GetAchievement(Achievement.MAXLEVEL_ACH.ToString(), out bool after);
            Assert.True(after);
            Assert.Contains("Achievement 'MAXLEVEL_ACH' unlocked!", Log.ToString());
        }
    }
}
