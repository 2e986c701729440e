/*
 * One ability button in the in-match bar. UIAbilityManager fills AbilityRef and SlotIndex every
 * frame; this slot sends the cast request and supplies the ability's data as its hover tooltip.
 */
using AlsaRa.Server;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIAbilitySlot : UIPresentTooltipOnMouseHover
{
    public MemorizedAbility AbilityRef;

    public GameObject ChargesTextRef;
    public GameObject IconRef;
    public GameObject ButtonIconHotkey;
    public GameObject CooldownUI;

    /// <summary>
    /// Set by UIAbilityManager each frame and not saved with the object.
    /// </summary>
    [NonSerialized]
    [HideInInspector]
    public int SlotIndex;

    public void ShowSlot()
    {
        this.gameObject.SetActive(true);
    }

    public void HideSlot()
    {
        this.gameObject.SetActive(false);
    }

    public void AcquireTargetsAndCast()
    {
        if (AbilityRef == null)
        {
            return;
        }
        // Empty and passive slots send nothing. Otherwise the cast targets the caster's own
        // position and uses the ability's memorized slot number, not this slot's SlotIndex.
        if (AbilityRef.DataRef.CastMethod == SuperAbilityCastMethodId.Passive)
        {
            //can't use it manually!
            return;
        }
        //queue up the ability
        InputManager.Instance.PlayerRef.UseAbility(AbilityRef.SlotIndex, new ServerAbilityCastTargetData() { Caster = InputManager.Instance.MyActiveCharacter.GetComponent<Creature>(), TargetLocation = InputManager.Instance.MyActiveCharacter.transform.position } );
    }

    public override WorldObjectData GetTooltipObject()
    {
        if (AbilityRef != null)
        {
            return AbilityRef.DataRef;
        }
        return null;
    }
}
