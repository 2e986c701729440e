/*
 * ScriptableObject holding NPC behavior settings in three stored groups. Speech picks from a pool
 * of lines when a server object event fires, gated by a chance value. Roaming has an enable flag,
 * a free-roam flag, and range and interval bounds. Attack-on-threat has an enable flag, a break
 * distance and a flag to return to the threat point.
 */
using UnityEngine;

using AlsaRa.Server;

public class NpcData : ScriptableObject
{
  #region Speech Mechanic

  [System.Serializable]
  public class SpeechData : IAbstractStorageDataClass
  {
    [AbstractStorageField] public string[] RandomLinesPool;
    [AbstractStorageField] public int ChanceToTrigger;
    [AbstractStorageField] public GameServerObjectEventId TriggerOnEvent;
  }

  [AbstractStorageField] public SpeechData[] SpeechOnEvents;

  #endregion

  #region Roaming

  [System.Serializable]
  public class RoamingBehaviorData : IAbstractStorageDataClass
  {
    [AbstractStorageField] public bool IsEnabled;

    [AbstractStorageField] public bool IsFreeRoamer;

    /// <summary>
    /// Roam distance defaults to between 1 and 2.
    /// </summary>
    [AbstractStorageField] public float MaxRoamRange = 2;
    [AbstractStorageField] public float MinRoamRange = 1;

    /// <summary>
    /// The wait between roams defaults to between 1 and 6 seconds.
    /// </summary>
    [AbstractStorageField] public float RoamEverySecsMin = 1;
    [AbstractStorageField] public float RoamEverySecsMax = 6;
  }

  [AbstractStorageField] public RoamingBehaviorData Roam;

  #endregion

  #region Attack On Threat Range

  [System.Serializable]
  public class AttackOnThreatRangeData : IAbstractStorageDataClass
  {
    [AbstractStorageField] public bool IsEnabled;

    /// <summary>
    /// Defaults to 3; used together with the return-to-threat-point flag below.
    /// </summary>
    [AbstractStorageField] public float BreakDistance = 3;

    [AbstractStorageField]
    public bool ReturnToThreatPointIfEnemyReachesBreakDistance;
  }

  [AbstractStorageField] public AttackOnThreatRangeData AttackOnThreatRange;

  #endregion
}
