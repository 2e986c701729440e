// Stand-in for Steamworks.NET's Steamworks.SteamUserStats: achievements kept in memory; requests and stores answer by callbacks.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUserStats
    {
        private static readonly HashSet<string> achieved = new HashSet<string>();
        private static readonly List<string> unlockedSinceStore = new List<string>();

        public static bool RequestCurrentStats()
        {
            if (!SteamAPI.Initialized)
            {
                return false;
            }
            UserStatsReceived_t callback = new UserStatsReceived_t();
            callback.m_nGameID = (ulong)new CGameID(SteamUtils.GetAppID());
            callback.m_eResult = EResult.k_EResultOK;
            SteamAPI.Post(callback);
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            if (achieved.Add(pchName))
            {
                unlockedSinceStore.Add(pchName);
            }
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = achieved.Contains(pchName);
            return true;
        }

        public static string GetAchievementDisplayAttribute(string pchName, string pchKey)
        {
            // Gives the API name for "name" and empty text for any other key, where Steam returns
            // the achievement's configured localized name, description or hidden flag.
            return pchKey == "name" ? pchName : string.Empty;
        }

        public static bool StoreStats()
        {
            ulong gameID = (ulong)new CGameID(SteamUtils.GetAppID());
            UserStatsStored_t stored = new UserStatsStored_t();
            stored.m_nGameID = gameID;
            stored.m_eResult = EResult.k_EResultOK;
            SteamAPI.Post(stored);
            foreach (string name in unlockedSinceStore)
            {
                UserAchievementStored_t achievement = new UserAchievementStored_t();
                achievement.m_nGameID = gameID;
                achievement.m_rgchAchievementName = name;
                SteamAPI.Post(achievement);
            }
            unlockedSinceStore.Clear();
            return true;
        }
    }
}
