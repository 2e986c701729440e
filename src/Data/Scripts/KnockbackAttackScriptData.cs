/*
 * Script data for knockback speed, push distance and ground time; the tooltip shows speed and
 * distance.
 */
using UnityEngine;

using AlsaRa.Server;

public class KnockbackAttackScriptData : BaseScriptData
{
  public float Speed = 4;
  public float PushBackDistance = 2;
  public float TimeToStayOnGround = 1;

  public override string GetTooltipDescription ()
  {
    return string.Empty + "\nSpeed: +" +
      Speed.ToString () + "\nPushBackDistance: +" +
      PushBackDistance.ToString ();
  }
}
