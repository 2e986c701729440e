/*
 * Logs the achievement id, then forwards the unlock to SteamAchievements;
 * ScanForNewAchievementsToUnlock has an empty body.
 */
using UnityEngine;

public class AchievementManager : SingletonMonoBehaviour<AchievementManager>
{
    public void ScanForNewAchievementsToUnlock()
    {
    }

    public void UnlockAchievement(Achievement id)
    {
        // Unlock the achievement
        Debug.Log("Unlock Achievement: " + id.ToString());
        SteamAchievements.Instance.UnlockAchievement(id);
    }
}
