/*
 * Serializable world-object data for a hero gladiator skin: a template id, textures, a thumbnail,
 * model scale, the match that unlocks it, subskin groups, always-active parts, and health, cost
 * and level values.
 */
using UnityEngine;

[System.Serializable]
public class HeroGladiatorWeaponArmorSkin : WorldObjectData, IAbstractStorageDataClass
{
  public string TemplateId;

  public Texture2D[] Textures;
  public Texture2D ThumbnailIcon;

  public float ModelScale = 1;

  public PlayerProfile.MatchId UnlocksAfterMatch;

  public HeroGladiatorGroupSubskin[] Subskins;
  public HeroGladiatorSubskin AlwaysActiveSkinParts;

  public int Health;
  public int Cost;
  public int Level;

}
