/*
 * Abstract world-object data carrying a hidden, stored array of script data.
 */
using UnityEngine;

using AlsaRa.Server;

[System.Serializable]
public abstract class ScriptedWorldObjectData : WorldObjectData
{
  [UnityEngine.HideInInspector]
  [AbstractStorageField]
  public BaseScriptData[] ScriptData;
}
