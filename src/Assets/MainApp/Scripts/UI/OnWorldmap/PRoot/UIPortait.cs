/*
 * Draws the player's battle portrait: the level, a general store item icon with its charge count,
 * and health and energy bars. Start fills the values that come from the campaign once. Update
 * resizes the bar frames from the active character's maximum health and energy and sets the fills
 * from its current values. When health drops it shows a trailing damage segment that shrinks back
 * to nothing. LastHealthSet and LastChargesUpdated cache earlier values between frames so that
 * changes can be detected.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draws portrait, morale and such when in battle.
/// </summary>
public class UIPortait : SingletonMonoBehaviour<UIPortait>
{
    public GameObject ExperienceBar;
    public GameObject CurrentLevelText;
    public GameObject Icon;

    public GameObject EnergyBarsRoot;

    public GameObject InnerBar;
    public GameObject OutBar;
    public GameObject LastHitDamageBar;
    public GameObject HealthInText;    

    /// <summary>
    /// Null until the first Update with an active character, so no damage segment is shown on the
    /// first frame.
    /// </summary>
    float? LastHealthSet;

    private float HitDamageBarSpeed
    {
        get
        {
            return OutBar.GetComponent<RectTransform>().sizeDelta.x * 0.2f;
        }
    }


    public Color EnergyFullColor;
    public Color EnergyNormalColor;

    public float HealthMultiplierForBar = 1;
    public float EnergyMultiplierForBar = 1;

    public GameObject EnergyInnerBar;
    public GameObject EnergyOutterBar;

    public float HealthBaseForBar;
    public float EnergyBaseForBar;

    /// <summary>
    /// A nonzero value replaces the real maximum only when sizing the bar frame; the fill still
    /// uses the real health.
    /// </summary>
    public float SimulateHealth;
    public float SimulateEnergy;

    public GameObject GeneralStoreItems;
    public GameObject[] GeneralStoreIcons;
    public Sprite[] GeneralStoreSpritePerPrefab;
    public GameObject[] GeneralStorePerPrefab;

    int LastChargesUpdated;

    public Text AmmoText;

    void Start()
    {
        // With no active campaign, the level, item icon and item panel are left as they were
        // authored.
        if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign == null)
        {
            // so it doesn't crash when i go straight to battle
            return;
        }
        CurrentLevelText.GetComponent<Text>().text = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.Level.ToString();
        CurrentLevelText.transform.GetChild(0).GetComponent<Text>().text = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.Level.ToString();

        // The item panel is shown only when an item is set and it has charges left.
        if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.GeneralStoreItem != AssetId.Nill && SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.GeneralStoreItemCharges > 0)
        {
            GeneralStoreItems.SetActive(true);
        }
        else
        {
            GeneralStoreItems.SetActive(false);
        }



        // GeneralStorePerPrefab and GeneralStoreSpritePerPrefab are parallel arrays. The sprite at
        // the index of the prefab that matches the gladiator's item is copied to every icon.
        for (int i = 0; i < GeneralStorePerPrefab.Length; i++)
        {
            if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.GeneralStoreItem == GeneralStorePerPrefab[i].GetComponent<AbilityData>().UniqueAssetId)
            {
                for (int a = 0; a < GeneralStoreIcons.Length; a++)
                {
                    GeneralStoreIcons[a].GetComponent<Image>().sprite = GeneralStoreSpritePerPrefab[i];
                }
                break;
            }
        }

    }

    void Update()
    {
        if (SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter != null)
        {
            CreatureAttributes attribs = SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<AlsaRa.Server.Creature>().Attributes;
            float MaxAtInnerbarOutBarSize = attribs.MaxHealth;
            if (SimulateHealth != 0)
            {
                MaxAtInnerbarOutBarSize = SimulateHealth;
            }

            float MaxAtInnerbarOutBarSizeEnergy = attribs.MaxEnergy;
            if (SimulateEnergy != 0)
            {
                MaxAtInnerbarOutBarSizeEnergy = SimulateEnergy;
            }




            Vector2 rt = OutBar.transform.parent.parent.GetComponent<RectTransform>().sizeDelta;
            // The bar frame is the grandparent of OutBar, and its width is the base plus the
            // maximum times the multiplier. For example, base 50, max 200 and multiplier 1.5 give
            // a width of 350.
            rt.x = HealthBaseForBar + (MaxAtInnerbarOutBarSize * HealthMultiplierForBar);
            OutBar.transform.parent.parent.GetComponent<RectTransform>().sizeDelta = rt;

            rt = EnergyOutterBar.transform.parent.parent.GetComponent<RectTransform>().sizeDelta;
            rt.x = EnergyBaseForBar + (MaxAtInnerbarOutBarSizeEnergy * EnergyMultiplierForBar);
            EnergyOutterBar.transform.parent.parent.GetComponent<RectTransform>().sizeDelta = rt;



            // The health fill is set before the damage check, so ShowHitBarDamage reads the new,
            // shorter InnerBar width as the start of the damage segment.
            SetFillPercentage(attribs.Health / attribs.MaxHealth, InnerBar, OutBar);


            if (LastHealthSet != null)
            {
                if (attribs.Health < LastHealthSet)
                {
                    ShowHitBarDamage((float)LastHealthSet - attribs.Health);
                }
            }
            LastHealthSet = attribs.Health;
            // The casts truncate, so health of 45.7 out of 200 shows as "45 / 200".
            HealthInText.GetComponent<Text>().text = ((int)attribs.Health).ToString() + " / " + ((int)attribs.MaxHealth).ToString();


            if (LastHitDamageBar.activeInHierarchy)
            {
                Vector2 w = LastHitDamageBar.GetComponent<RectTransform>().sizeDelta;
                // The damage segment shrinks at 300 units per second. It is clamped at 0 and
                // hidden when it runs out.
                w.x -= Time.deltaTime * 300;
                if (w.x <= 0)
                {
                    w.x = 0;
                    LastHitDamageBar.SetActive(false);
                }

                LastHitDamageBar.GetComponent<RectTransform>().sizeDelta = w;
            }


            UpdateEnergyBar();
        }

        // LastChargesUpdated starts at 0, so the ammo text is only written once the charge count
        // first differs from 0, and after that on each change.
        if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign != null && LastChargesUpdated != SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.GeneralStoreItemCharges)
        {
            LastChargesUpdated = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.GeneralStoreItemCharges;
            AmmoText.text = LastChargesUpdated.ToString();
        }
    }

    /// <summary>
    /// Sets the fill of the energy bar from the active character's energy.
    /// </summary>
    void UpdateEnergyBar()
    {

        CreatureAttributes attribs = SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<AlsaRa.Server.Creature>().Attributes;

        SetFillPercentage(attribs.Energy / attribs.MaxEnergy, EnergyInnerBar, EnergyOutterBar);
    }

    /// <summary>
    /// Sets the fill amount of the i'th bar
    /// </summary>
    void HelperFullEnergySlot(int index, float amount)
    {
        RectTransform modifyMask = EnergyBarsRoot.transform.GetChild(index).GetComponent<RectTransform>();
        RectTransform modify = modifyMask.transform.GetChild(0).GetComponent<RectTransform>();
        modify.sizeDelta = new Vector2((modifyMask.sizeDelta.x) * (amount), modify.sizeDelta.y);
    }



    public void ShowHitBarDamage(float damage)
    {
        LastHitDamageBar.SetActive(true);

        CreatureAttributes attribs = SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<AlsaRa.Server.Creature>().Attributes;
        // The segment width is the lost health as a share of the maximum, clamped to 0–1, times
        // OutBar's width. For example, losing 50 of 200 on a 400-wide bar gives 100.
        float valuePercent = damage / attribs.MaxHealth;
        Vector2 size = LastHitDamageBar.GetComponent<RectTransform>().sizeDelta;
        Vector2 position = LastHitDamageBar.GetComponent<RectTransform>().anchoredPosition;

        Vector2 fullSizes = OutBar.GetComponent<RectTransform>().rect.size;

        valuePercent = Mathf.Clamp(valuePercent, 0, 1);

        size.x = valuePercent * fullSizes.x;


        // The segment starts where the remaining health fill ends.
        position.x = InnerBar.GetComponent<RectTransform>().sizeDelta.x;

        LastHitDamageBar.GetComponent<RectTransform>().sizeDelta = size;
        LastHitDamageBar.GetComponent<RectTransform>().anchoredPosition = position;

    }


    /// <summary>
    /// Sets innerBar's width to outBar's width times the amount clamped to 0–1. For example, 0.3 on
    /// a 300-wide bar gives 90. Height is kept.
    /// </summary>
    public static void SetFillPercentage(float amount, GameObject innerBar, GameObject outBar)
    {
        amount = Mathf.Clamp(amount, 0, 1);

        Vector2 size = innerBar.GetComponent<RectTransform>().sizeDelta;

        RectTransform outBarRect = outBar.GetComponent<RectTransform>();
        size.x = outBarRect.rect.width * amount;

        innerBar.GetComponent<RectTransform>().sizeDelta = size;
    }


}
