/*
 * Shows one equipment item as an icon in town, loading the item's texture on Awake. Each time the
 * icon is enabled it is swapped for a lock icon if the item's prerequisites have not been
 * purchased. It can also be switched to a shared grayscale material and back.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The small icon displayed in Town when player wants to
/// buy a weapon or choose a weapon
/// </summary>
public class UISelectWeaponArmorToEquipSlot : MonoBehaviour
{
    public bool UseIconWidthAndHeight = true;
    public float Rotation;

    public EquipmentItemData ItemRef;
    public GameObject IconRef;

    public GameObject LockedIcon;
    Material MyGrayscaleMaterial;

    //PROVIDE THREE SCENERIOS:
    //1: Not Locked,
    // 2 Locked by a specific SingleWeapon
    //3 Locked by any of a set of equipments
    public UISelectWeaponArmorToEquipSlot RequiresItemUnlocked;
    /// <summary>
    /// The set counts as satisfied if any one of these slots' items has been purchased.
    /// </summary>
    public UISelectWeaponArmorToEquipSlot[] RequiresAnyOfThoseItemUnlocked;

    void Awake()
    {
        LoadIcon();
    }

    public bool IsUnlockedToPurchase()
    {
        // Both conditions must hold. If the list is non-empty, at least one of its items must have
        // been purchased, and if RequiresItemUnlocked is set, its item must have been purchased
        // too. With an empty list and no single requirement the item is always unlocked.
        if (RequiresAnyOfThoseItemUnlocked != null && RequiresAnyOfThoseItemUnlocked.Length > 0)
        {
            bool HaveSomeFourKnifes = false;
            for (int i = 0; i < RequiresAnyOfThoseItemUnlocked.Length; i++)
            {
                if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.PurchasedEquipment.Contains(RequiresAnyOfThoseItemUnlocked[i].ItemRef.UniqueAssetId))
                {
                    HaveSomeFourKnifes = true;
                }
            }
            if (HaveSomeFourKnifes == false)
            {
                return false;
            }
        }

        if (RequiresItemUnlocked != null)
        {
            if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.PurchasedEquipment.Contains(RequiresItemUnlocked.ItemRef.UniqueAssetId) == false)
            {
                return false;
            }
        }

        return true;
    }

    void OnEnable()
    {
        // This is checked again on every enable, so purchases made while the slot was hidden show
        // up the next time it appears.
        if (IsUnlockedToPurchase())
        {
            IconRef.gameObject.SetActive(true);
            LockedIcon.SetActive(false);
        }
        else
        {
            IconRef.gameObject.SetActive(false);
            LockedIcon.SetActive(true);
        }
    }

    public void EnableGrayscale()
    {
        // The material is created once and then reused, at 0.8 alpha. Its main texture is set
        // again on each call to match the icon's current texture.
        if (MyGrayscaleMaterial == null)
        {
            MyGrayscaleMaterial = new Material(
                   Resources.Load<Shader>("GrayscaleShader"));
            MyGrayscaleMaterial.color = new Color(1, 1, 1, 0.8f);
        }
        IconRef.GetComponent<RawImage>().material = MyGrayscaleMaterial;
        MyGrayscaleMaterial.mainTexture = IconRef.GetComponent<RawImage>().texture;

        if (IconRef.GetComponent<Shadow>() != null)
        {
            IconRef.GetComponent<Shadow>().enabled = false;
        }



    }

    public void DisableGrayscale()
    {
        // Setting the material to null puts the RawImage back on its default material.
        IconRef.GetComponent<RawImage>().material = null;

        if (IconRef.GetComponent<Shadow>() != null)
        {
            IconRef.GetComponent<Shadow>().enabled = true;
        }
    }

    /// <summary>
    /// The context menu entry lets the icon be loaded from the inspector outside play mode.
    /// </summary>
    [ContextMenu("Load Icon")]
    public void LoadIcon()
    {
        IconRef.GetComponent<RawImage>().texture = ItemRef.Icon;


        // The size is set to the texture's pixel size. The rotation is applied only inside this
        // branch, so it is ignored when UseIconWidthAndHeight is false.
        if (UseIconWidthAndHeight)
        {
            IconRef.GetComponent<RectTransform>().sizeDelta = new Vector2(ItemRef.Icon.width, ItemRef.Icon.height);
            IconRef.transform.rotation = Quaternion.Euler(0, 0, Rotation);
        }
    }


    public void OnActivate()
    {

    }
}
