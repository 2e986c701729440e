using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Steamworks;

/// <summary>
/// Tracks Steam achievements with a local achieved flag for each one, and touches the Steam API
/// only after SteamManager has initialized.
/// </summary>
public class SteamAchievements : SingletonMonoBehaviour<SteamAchievements>
{
	private class Achievement_t
	{
		public Achievement m_eAchievementID;
		public string m_strName;
		public string m_strDescription;
		public bool m_bAchieved;

		public Achievement_t(Achievement achievementID)
		{
			m_eAchievementID = achievementID;
			m_bAchieved = false;
		}
	}

	/// <summary>
	/// Slot i is built from (Achievement)i, so the size must cover every Achievement value. An id
	/// of 18 or above is never found by UnlockAchievement.
	/// </summary>
	private Achievement_t[] m_Achievements = new Achievement_t[18];
	
	private CGameID m_GameID;

	private bool m_bRequestedStats;
	private bool m_bStatsValid;

	private bool m_bStoreStats;

	// Game play check values
	float m_flGameFeetTraveled;//add up every frame of the player's total movement
	float m_ulTickCountGameStart;//ticks at start of game so we can compare at game end.
	double m_flGameDurationSeconds;//intermediate to determine game duration.
	int m_nTotalGamesPlayed;
	int m_nTotalNumWins;
	int m_nTotalNumLosses;
	float m_flTotalFeetTraveled;
	float m_flMaxFeetTraveled;
	float m_flAverageSpeed;

	// Stats
	int stat_MonstersKilled;
	int stat_skullfate;
	int stat_skillAbilityLearn;
	int stat_GoldLooted;

	protected override void Awake()
    {
        base.Awake();
        // Runs as a coroutine so Awake returns at once while Steam is still starting.
        StartCoroutine(StartInitialize());
    }

    IEnumerator StartInitialize()
    {
        // Polls once per frame until Steam is initialized.
        while (!SteamManager.Instance.Initialized)
        {
            yield return null;
        }

        for (int iAch = 0; iAch < m_Achievements.Length; ++iAch)
        {
            m_Achievements[iAch] = new Achievement_t((Achievement)iAch);
        }

        // Kept so callbacks can be matched by their game id.
        m_GameID = new CGameID(SteamUtils.GetAppID());

        // Initialize the var for Callbacks.
        m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
        m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
        m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);

        m_bRequestedStats = false;
        m_bStatsValid = false;

        // Set last, so Update and UnlockAchievement only run once the array and callbacks exist.
        InitiazeCompleted = true;
    }

    protected Callback<UserStatsReceived_t> m_UserStatsReceived;
	protected Callback<UserStatsStored_t> m_UserStatsStored;
	protected Callback<UserAchievementStored_t> m_UserAchievementStored;

    bool InitiazeCompleted = false;
	private void Update()
	{
		if (!InitiazeCompleted)
			return;

        // Retried every frame until RequestCurrentStats returns true. The data arrives later in
        // OnUserStatsReceived.
        if (!m_bRequestedStats)
        {
            // Is Steam Loaded? if no, can't get stats, done
            bool bSuccess = SteamUserStats.RequestCurrentStats();
            m_bRequestedStats = bSuccess;
        }

        // Everything below waits until stats have been received with an OK result.
        if (!m_bStatsValid)
            return;
		

		foreach (Achievement_t ach in m_Achievements)
		{
			if (ach.m_bAchieved)
				continue;
		}

		if (m_bStoreStats)
		{
			// Stays set while StoreStats returns false, so the store is retried the next frame.
			m_bStoreStats = !SteamUserStats.StoreStats();
		}
	}

    /// <summary>
    /// Calls made before initialization are dropped, not queued. Ids already marked achieved return
    /// without calling Steam.
    /// </summary>
    public void UnlockAchievement(Achievement id)
    {
        if (!InitiazeCompleted)
            return;
        for (int iAch = 0; iAch < m_Achievements.Length; ++iAch)
        {
            if (!m_Achievements[iAch].m_bAchieved)
            {
                if (m_Achievements[iAch].m_eAchievementID == id)
                {
                    m_Achievements[iAch].m_bAchieved = true;
                    // The enum member name is the Steam API name, so renaming a member changes
                    // which achievement is set.
                    SteamUserStats.SetAchievement(m_Achievements[iAch].m_eAchievementID.ToString());
                    m_bStoreStats = true;
                    return;
                }
            }
        }
    }

	//-----------------------------------------------------------------------------
	// Purpose: We have stats data from Steam. It is authoritative, so update
	//			our data with those results now.
	//-----------------------------------------------------------------------------
	private void OnUserStatsReceived(UserStatsReceived_t pCallback)
	{
		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID)
		{
			// Only an OK result marks stats valid. On failure m_bRequestedStats stays true, so no
			// new request is sent.
			if (EResult.k_EResultOK == pCallback.m_eResult)
			{
				Debug.Log("Received stats and achievements from Steam\n");
				
				// Set before the load, which ends by unlocking ENTERGAME_ACH. Update then stores
				// that unlock because stats now count as valid.
				m_bStatsValid = true;
				
				// load achievements
				foreach (Achievement_t ach in m_Achievements)
				{
					// Overwrites the local achieved flags with Steam's values.
					if (SteamUserStats.GetAchievement(ach.m_eAchievementID.ToString(), out ach.m_bAchieved))
					{
						ach.m_strName = SteamUserStats.GetAchievementDisplayAttribute(ach.m_eAchievementID.ToString(), "name");
						ach.m_strDescription = SteamUserStats.GetAchievementDisplayAttribute(ach.m_eAchievementID.ToString(), "desc");

						if (!ach.m_bAchieved)
							Debug.Log("NOT ACHIEVED: " + ach.m_eAchievementID.ToString());
					}
					else
					{
						Debug.LogWarning("SteamUserStats.GetAchievement failed for Achievement " + ach.m_eAchievementID + "\nIs it registered in the Steam Partner site?");
					}
				}

                // Enter game achievement
                AchievementManager.Instance.UnlockAchievement(Achievement.ENTERGAME_ACH);
            }
			else
			{
				Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
			}
		}
	}

	//-----------------------------------------------------------------------------
	// Purpose: Our stats data was stored!
	//-----------------------------------------------------------------------------
	private void OnUserStatsStored(UserStatsStored_t pCallback)
	{
		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID)
		{
			if (EResult.k_EResultOK == pCallback.m_eResult)
			{
				Debug.Log("StoreStats - success");
			}
			else if (EResult.k_EResultInvalidParam == pCallback.m_eResult)
			{
				// One or more stats we set broke a constraint. They've been reverted,
				// and we should re-iterate the values now to keep in sync.
				Debug.Log("StoreStats - some failed to validate");
				// Fake up a callback here so that we re-load the values.
				UserStatsReceived_t callback = new UserStatsReceived_t();
				callback.m_eResult = EResult.k_EResultOK;
				// Must equal m_GameID, or the handler ignores the call.
				callback.m_nGameID = (ulong)m_GameID;
				OnUserStatsReceived(callback);
			}
			else
			{
				Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
			}
		}
	}

	//-----------------------------------------------------------------------------
	// Purpose: An achievement was stored
	//-----------------------------------------------------------------------------
	private void OnAchievementStored(UserAchievementStored_t pCallback)
	{
		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID)
		{
			// A max progress of zero marks a full unlock; any other value reports progress toward
			// one.
			if (0 == pCallback.m_nMaxProgress)
			{
				Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
			}
			else
			{
				Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
			}
		}
	}
}
