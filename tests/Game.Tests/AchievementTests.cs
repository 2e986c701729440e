/*
 * Checks that an achievement unlocked through the game's achievement manager reaches the Steam
 * user stats: the flag reads false after boot, then true three frames after the unlock, with a
 * matching log line.
 */
using Steamworks;
using Xunit;

namespace Game.Tests
{
    public class AchievementTests : TestWorld
    {
        [Fact]
        public void UnlockedAchievementIsStoredOnSteam()
        {
            BootToMenu();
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
