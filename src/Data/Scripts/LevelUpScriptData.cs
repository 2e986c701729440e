/*
 * Script data with speed, push-back, ground time, per-level stun lengths and a range; the tooltip
 * lists the stun lengths in seconds.
 */
using UnityEngine;

using AlsaRa.Server;

public class LevelUpScriptData : BaseScriptData
{
  public float Speed = 4;
  public float PushBackDistance = 2;
  public float TimeToStayOnGround;
  public float[] TimeToStunAfterGetUp;
  public float Range;

  public override string GetTooltipDescription ()
  {
    return string.Empty + "\nTimeToStunAfterGetUp: +" +
      GetLevelBasedNumbers<float>(TimeToStunAfterGetUp) + " seconds";
  }
}
