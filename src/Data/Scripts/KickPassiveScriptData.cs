/*
 * Script data with an attack count range and a kick range; only MinAttacks is marked for storage.
 * The tooltip reads e.g. "2 to 4 attacks".
 */
using UnityEngine;

using AlsaRa.Server;

public class KickPassiveScriptData : BaseScriptData
{
  [AbstractStorageField]
  public int MinAttacks = 1;
  public int MaxAttacks = 1;
  public float KickRange;

  public override string GetTooltipDescription ()
  {
    string text = string.Empty;
    text = text + "\n" + MinAttacks.ToString () + " to " + MaxAttacks.ToString () +
      " attacks";
    return text;
  }
}
