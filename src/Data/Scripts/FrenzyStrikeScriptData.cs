/*
 * Script data with per-level maximum attack counts and an attack speed.
 */
using UnityEngine;

using AlsaRa.Server;

public class FrenzyStrikeScriptData : BaseScriptData
{
  [AbstractStorageField]
  public int[] Attacks;

  [AbstractStorageField]
  public float AttackSpeed;

  public override string GetTooltipDescription ()
  {
    string text = string.Empty;
    text += "\nMax attacks: ";
    // Joins the counts with " | ", e.g. {3, 4, 5} gives "3 | 4 | 5"; Attacks must not be null.
    for (int i = 0; i < Attacks.Length; i++)
    {
      text += Attacks [i].ToString ();
      if (i + 1 < Attacks.Length)
      {
        text += " | ";
      }
    }
    text = text + "\nAttack Speed: " + AttackSpeed.ToString () + " per second";
    return text;
  }
}
