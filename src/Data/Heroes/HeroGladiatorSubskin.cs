/*
 * Serializable subskin part: a preview texture, its textures and a default flag.
 */
using UnityEngine;

[System.Serializable]
public class HeroGladiatorSubskin
{
  public Texture2D PreviewOnGladiator;
  public Texture2D[] Textures;
  public bool IsDefault;
}
