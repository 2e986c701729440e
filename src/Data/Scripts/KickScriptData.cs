/*
 * Script data for a kick: speed, push-back, time on the ground, per-level stun after getting up,
 * reach ranges and per-level health-as-damage percents.
 */
using UnityEngine;

using AlsaRa.Server;

public class KickScriptData : BaseScriptData
{
  [AbstractStorageField]
  public int SomeValue = 1;

  public float Speed = 4;
  public float PushBackDistance = 2;
  public float TimeToStayOnGround;
  public float[] TimeToStunAfterGetUp;
  public float KickRange;
  public float KickVerticalRange;
  public float[] HealthAsDamagePercent;

  public override string GetTooltipDescription ()
  {
    string text = string.Empty;

    text = text + "\nStuns for\n" + GetLevelBasedNumbers<float>(TimeToStunAfterGetUp) +
      " seconds";

    // The health-to-damage section is added only when the array has entries; the array must not be
    // null.
    if (HealthAsDamagePercent.Length != 0)
    {
      text = text + "\n\nHealth to damage\n" +
        GetLevelBasedNumbers<float>(HealthAsDamagePercent, "%");
    }
    return text;
  }
}
