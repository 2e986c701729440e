/*
 * Copies the active character's memorized abilities onto a row of slot objects each frame and lets
 * input cast them. Child 0 of UIAbilitySlotRoot holds the main action slot, and child k+1 shows
 * the ability memorized in slot k. Update rebuilds every slot from scratch, so a slot's AbilityRef
 * only reflects the latest frame. Casting by index, by name or by hotkey all ends in
 * UIAbilitySlot.AcquireTargetsAndCast.
 */
using AlsaRa.Server;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIAbilityManager : SingletonMonoBehaviour<UIAbilityManager>
{
    public GameObject UIAbilitySlotRoot;

    /// <summary>
    /// Null when no active character is set, which Update treats as being outside a match.
    /// </summary>
    protected CreatureClientObject MyCharacter
    {
        get
        {
            if (InputManager.Instance.MyActiveCharacter == null)
            {
                return null;
            }
            return InputManager.Instance.MyActiveCharacter.GetComponent<CreatureClientObject>();
        }
    }

    public void CastSpell(int index)
    {
        // The index is the memorized slot number; the +1 skips the main action slot at child 0.
        UIAbilitySlotRoot.transform.GetChild(index + 1).GetComponent<UIAbilitySlot>().AcquireTargetsAndCast();
    }

    public void CastSpell(string spellNAme)
    {
        // Empty slots are skipped and names are compared without regard to case; only the first
        // matching slot is cast.
        for (int i = 1; i < UIAbilitySlotRoot.transform.childCount; i++)
        {
            UIAbilitySlot item = UIAbilitySlotRoot.transform.GetChild(i).GetComponent<UIAbilitySlot>();
            if (item.AbilityRef != null)
            {
                if (item.AbilityRef.DataRef.name.ToLower() == spellNAme.ToLower())
                {
                    item.AcquireTargetsAndCast();
                    return;
                }
            }
        }
    }

    public void Update()
    {
        //prep
        for (int i = 1; i < UIAbilitySlotRoot.transform.childCount; i++)
        {
            UIAbilitySlot item = UIAbilitySlotRoot.transform.GetChild(i).GetComponent<UIAbilitySlot>();
            // A UI slot's SlotIndex is its child index, one more than the SlotIndex of the
            // memorized ability it shows.
            item.SlotIndex = i;

            item.AbilityRef = null;
            item.gameObject.SetActive(false);
            item.CooldownUI.gameObject.SetActive(false);
        }


        if (MyCharacter == null)
        {
            //irrelevant - not in a match!
            return;
        }

        List<MemorizedAbility> MemorizedAbilities = MyCharacter.GetComponent<Creature>().MemorizedAbilities;
        UIAbilitySlotRoot.transform.GetChild(0).GetComponent<UIAbilitySlot>().ButtonIconHotkey.GetComponent<Text>().text = SingletonMonoBehaviour<GameSettings>.Instance.GetActionKeyText(HotkeyId.MainActionButton).ToString();

        for (int i = 0; i < MemorizedAbilities.Count; i++)
        {
            // An ability with no data, or one no longer available in the game, leaves its slot
            // hidden.
            if (MemorizedAbilities[i].DataRef == null || MemorizedAbilities[i].DataRef.IsNoLongerAvailableInTheGame)
            {
                continue;
            }
            UIAbilitySlot SlotRef = UIAbilitySlotRoot.transform.GetChild(MemorizedAbilities[i].SlotIndex + 1).GetComponent<UIAbilitySlot>();

            //setting the key
            GameObject KeyRef = SlotRef.ButtonIconHotkey;
            KeyRef.transform.parent.gameObject.SetActive(false);// presently disabled for the sake of cleanliness

            SlotRef.gameObject.SetActive(true);

            GameObject ChargesRef = SlotRef.ChargesTextRef;
            GameObject IconRef = SlotRef.IconRef;

            SlotRef.AbilityRef = MemorizedAbilities[i];
            IconRef.GetComponent<RawImage>().texture = MemorizedAbilities[i].DataRef.Icon;
            IconRef.gameObject.SetActive(true);

            // This charges panel is switched off again below for abilities that do not use
            // charges.
            ChargesRef.transform.parent.gameObject.SetActive(true);
            


            // The fill shows the remaining share of the cooldown, e.g. 3 s left of a 10 s cooldown
            // gives 0.3.
            if (MemorizedAbilities[i].CooldownInSecondsRemaining > 0)
            {
                SlotRef.CooldownUI.SetActive(true);
                SlotRef.CooldownUI.GetComponent<Image>().fillAmount = MemorizedAbilities[i].CooldownInSecondsRemaining / MemorizedAbilities[i].DataRef.Cooldown;
            }
            else
            {
                SlotRef.CooldownUI.SetActive(false);
            }

            if (MemorizedAbilities[i].DataRef.UsesCharges)
            {
                ChargesRef.transform.parent.gameObject.SetActive(true);
                // Shows the charges left, e.g. 3 charges with 1 used shows 2.
                ChargesRef.GetComponent<Text>().text = (MemorizedAbilities[i].Charges - MemorizedAbilities[i].ChargesUsed).ToString();
            }
            else
            {
                ChargesRef.transform.parent.gameObject.SetActive(false);
            }            
        }
    }

    public void UseAbilityThroughHotkey(int slotIndex)
    {        
        List<MemorizedAbility> MemorizedAbilities = MyCharacter.GetComponent<Creature>().MemorizedAbilities;
        for (int i = 0; i < MemorizedAbilities.Count; i++)
        {
            UIAbilitySlot SlotRef = UIAbilitySlotRoot.transform.GetChild(MemorizedAbilities[i].SlotIndex + 1).GetComponent<UIAbilitySlot>();
            // Compares the memorized slot number with the ability that Update last placed in each
            // slot, and casts only the first match.
            if (SlotRef.AbilityRef != null && SlotRef.AbilityRef.SlotIndex == slotIndex)
            {
                SlotRef.AcquireTargetsAndCast();
                break;
            }
        }
    }
}
