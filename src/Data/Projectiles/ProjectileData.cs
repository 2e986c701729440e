/*
 * World-object data subtype for projectiles that adds no fields.
 */
using UnityEngine;
using System;

using AlsaRa.Server;

[System.Serializable]
public class ProjectileData : WorldObjectData
{
}
