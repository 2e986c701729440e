/*
 * An equippable item. The fields marked AbstractStorageField hold its equipment class, item level,
 * upgrade cost, damage, health, movement and ultimate-slot bonuses, and shield block range and
 * material. ClothingPieces pairs each named slot with an attachment name and a texture along with
 * that texture's real pixel size.
 */
using System.Collections.Generic;
using UnityEngine;

using AlsaRa.Server;

[System.Serializable]
public class EquipmentItemData : ItemData
{
  [System.Serializable]
  public class ClothingPieceData
  {
    public string Slot;
    public string AttachmentName;
    public Texture2D Texture;
    public int RealTextureWidth;
    public int RealTextureHeight;
  }

  [AbstractStorageField]
  public EquipmentClass Class;

  [AbstractStorageField]
  public int ItemLevel;

  [AbstractStorageField]
  public int UpgradeCost;

  [AbstractStorageField]
  public float BonusDamage;

  [AbstractStorageField]
  public float BonusHealth;

  [AbstractStorageField]
  public float BonusMovement;

  [AbstractStorageField]
  public int BonusUltimateSlot;

  [AbstractStorageField]
  public float ShieldDamageBlockPercentageMin;

  [AbstractStorageField]
  public float ShieldDamageBlockPercentageMax;

  [AbstractStorageField]
  public ShieldMaterialId ShieldMaterial;

  public List<ClothingPieceData> ClothingPieces = new List<ClothingPieceData> ();
}
