/*
 * Lets an armor slot's skin be bought only after its prerequisite slot's skin appears in the
 * active campaign's purchased equipment.
 */
using UnityEngine;

public class UIHeroArmorSlot : MonoBehaviour
{
	public HeroGladiatorWeaponArmorSkin Skin;

	public UIHeroArmorSlot RequiresItemUnlocked;

	public bool IsUnlockedToPurchase()
	{
		if (RequiresItemUnlocked != null)
		{
			if (!PlayerProfile.Instance.ActiveCampaign.PurchasedEquipment.Contains(RequiresItemUnlocked.Skin.UniqueAssetId))
			{
				return false;
			}
		}
		return true;
	}
}
