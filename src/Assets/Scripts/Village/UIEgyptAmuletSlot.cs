/*
 * A UI slot for one amulet. Activating it makes the active campaign's gladiator wear that amulet,
 * then shows the slot's tooltip in the amulet store and plays the store's accept sound.
 */
using UnityEngine;

public class UIEgyptAmuletSlot : MonoBehaviour
{
    public ArtifactAmuletOfEgyptId Id;
    public string DisplayName;
    public string DisplayDescription;
    public int MinimumStars;
    public int StarsRequiredPerLevel;
    public int MaxLevels;

    public void OnActivate()
    {
        PlayerProfile.Instance.ActiveCampaign.MyGladiator.AmuletWearing = Id;

        AmuletStoreBuilding.Instance.ShowTooltip(this);
        AudioManager.Instance.PlaySfx(AmuletStoreBuilding.Instance.AcceptPurchaseSfx);
    }
}
