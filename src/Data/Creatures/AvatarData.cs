/*
 * Creature data for avatars, adding a gladiator template that is kept out of serialization.
 */
namespace AlsaRa.Server
{
  [System.Serializable]
  public class AvatarData : CreatureData
  {
    [System.NonSerialized]
    public GladiatorTemplateData TemplateData;
  }
}
