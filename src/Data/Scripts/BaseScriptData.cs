/*
 * Abstract MonoBehaviour base for ability script data. It holds a hidden stored script name and
 * trigger sounds, plus virtual hooks for tooltip text, castability and maximum hit range that
 * subclasses override. Two protected helpers format pieces of tooltip text.
 */
using UnityEngine;

using AlsaRa.Server;

[System.Serializable]
public abstract class BaseScriptData : MonoBehaviour, IAbstractStorageDataClass
{
  [UnityEngine.HideInInspector]
  [AbstractStorageField]
  public string ScriptName;

  public AudioClip[] TriggerSfx;

  public virtual string GetTooltipDescription ()
  {
    return string.Empty;
  }

  /// <summary>
  /// Converts milliseconds to seconds, e.g. 1500 gives "\nLength: +1.5".
  /// </summary>
  protected string GetMillisecondsLength (int milliseconds)
  {
    float length = (milliseconds / 1000f);
    return "\nLength: +" + length.ToString ();
  }

  /// <summary>
  /// Wraps each value plus its suffix in orange color code and joins them with ", "; e.g. {10, 20}
  /// with "%" gives colored "10%", then "20%". The array must not be null.
  /// </summary>
  protected string GetLevelBasedNumbers<T>(T[] numbers, string extraTextPerNumber = null)
  {
    if (extraTextPerNumber == null)
    {
      extraTextPerNumber = string.Empty;
    }

    string text = "";
    for (int i = 0; i < numbers.Length; i++)
    {
      text += VillageBuilding.ColorCodeOrange (numbers [i].ToString () + extraTextPerNumber);
      if (i + 1 < numbers.Length)
      {
        text += ", ";
      }
    }

    // For bool arrays, True and False become Yes and No and the whole text is wrapped in the color
    // code again.
    if (numbers.Length > 0 && numbers[0].GetType () == typeof(bool))
    {
      text = VillageBuilding.ColorCodeOrange(text.Replace ("True", "Yes"));    
      text = VillageBuilding.ColorCodeOrange(text.Replace ("False", "No"));    
    }

    return text;
  }

  public virtual bool CanBeCastedAtAll (Creature creature)
  {
    return true;
  }

  public virtual float GetMaxHitRangeToEnemy ()
  {
    return 0;
  }

}
