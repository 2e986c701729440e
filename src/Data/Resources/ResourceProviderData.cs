/*
 * Abstract world-object data that lists the resources an object can yield.
 */
using UnityEngine;

using AlsaRa.Server;

[System.Serializable]
public abstract class ResourceProviderData : WorldObjectData
{
  [AbstractStorageField]
  public SingleResourceData[] AvailableResources;
}
