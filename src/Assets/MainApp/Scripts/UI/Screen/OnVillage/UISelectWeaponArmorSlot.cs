/*
 * Labels its Text object with the name of its equipment slot on Awake; OnActivate does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISelectWeaponArmorSlot : MonoBehaviour
{
    public EquipmentSlotId SlotId;
    public GameObject Text;
    public GameObject Icon;

    void Awake()
    {
        Text.GetComponent<Text>().text = SlotId.ToString();
    }


    public void OnActivate()
    {

    }
}
