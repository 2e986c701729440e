/*
 * Configures one ability: how it is cast and targeted, its keyboard, controller and combo
 * triggers, channeling and movement rules, cooldown and charges, energy cost, animation and audio,
 * and unlock and upgrade limits. CanBeCastedAtAll asks every BaseScriptData component on the same
 * object and refuses if any one of them says no.
 */
using UnityEngine;

using AlsaRa.Server;

[System.Serializable]
public class AbilityData : ScriptedWorldObjectData
{
  public SuperAbilityCastMethodId CastMethod;

  public AbilityGroupId Group;

  public Texture2D Icon;

  public HotkeyId TriggersWithHotkey_Keyboard = HotkeyId.Count;
  public HotkeyId TriggersWithHotkey_ControllerForPC = HotkeyId.Count;
  public HotkeyId[] TriggersWithHotkeyHistory_Keyboard = new HotkeyId[0];
  public HotkeyId[] TriggersWithHotkeyHistory_ControllerForPC = new HotkeyId[0];
  public ComboHotkeyId TriggersAsCombo;
  public ComboHotkeyId AlternativeTriggersAsCombo;
  public bool MustHoldLeftTriggerForGamepads;
  public bool MustHoldRightTriggerForGamepads;
  public bool TriggersByHavingButtonDown;

  public bool IsInstant;
  public bool IsChanneling;
  public bool StopMovementForInstantSpells;
  public bool CanMoveWhileChanneling;
  public float MovePenalty = 1;
  public bool StopChannelingOnKeyUp;
  public bool HasSpecialComboButtonWhenChanneling;
  public bool IgnoreHurtState;
  public bool IgnoreStunState;

  public float Cooldown;
  public bool UsesCharges;
  public int Charges = 1;
  public int EnergySlotCost;

  public float CastAnimationSpeed = 1;
  public string UseSpecificAnimation;
  public bool UseGeneralActionSoundOnUse;
  public AudioClip[] UseRandomAudioClipOnUse;

  public EquipmentClass RequiresEquipment = EquipmentClass.None;

  public int MinimumLevelRequiredToUnlock;
  public int MaxLevelToUpgrade = 1;
  public int UnlockCost;

  public bool CanBeCastedAtAll (Creature creature)
  {
    // The scripts are fetched on each call, so the check follows whatever components are attached
    // at that moment.
    BaseScriptData[] scripts = GetComponents<BaseScriptData> ();
    for (int i = 0; i < scripts.Length; i++)
    {
      // The first script that refuses ends the check; an ability with no scripts passes.
      if (!scripts[i].CanBeCastedAtAll (creature))
      {
        return false;
      }
    }
    return true;
  }
}
