/*
 * World-object instance that adds a stored ExitToWhere destination id.
 */
using UnityEngine;

using AlsaRa.Server;

public class ExitZoneInstanceTriggerData : WorldObjectInstanceData
{
  [AbstractStorageField]
  public ExitZoneToWhereId ExitToWhere;
}
