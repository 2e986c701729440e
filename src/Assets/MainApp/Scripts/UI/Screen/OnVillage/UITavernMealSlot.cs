/*
 * Shows one tavern meal slot and buys its meal. A static table keeps the cost and bonuses of each
 * meal type. On enable, the slot shows a lock until the unlocking match has been completed.
 * Activating the slot checks both the unlock and the price, plays an error sound if either fails,
 * and otherwise sets the gladiator's meal, charges the Dinari, and shows the tavern tooltip.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The small icon displayed in Tavern
/// </summary>
public class UITavernMealSlot : MonoBehaviour
{
    public enum MealId
    {
        Apple,
        Potatoes,
        Chicken,
        RoastPig,
        Water,
        None
    }

    public MealId Id;
    public GameObject LockedIcon;
    public GameObject DefaultIcon;
    public PlayerProfile.MatchId UnlocksAfterMatch;

    [System.Serializable]
    public class MealBonusData
    {
        public MealId Id;
        public int BonusDamagePercent = 0;
        public int BonusHealthPercent = 0;
        public int BuyCost = 0;
        public int ExtraEnergy = 0;
        /// <summary>
        /// BellySpace defaults to 1, which the Apple and Potatoes entries keep.
        /// </summary>
        public int BellySpace = 1;
    }

    public static class MealStaticData
    {
        public static List<MealBonusData> Meals = new List<MealBonusData>();
        /// <summary>
        /// The static constructor fills the table once, on first access to MealStaticData.
        /// </summary>
        static MealStaticData()
        {
            Meals.Add(new MealBonusData()
            {
                Id = UITavernMealSlot.MealId.Apple,
                BuyCost = 40,
                BonusDamagePercent = 5
            });

            Meals.Add(new MealBonusData()
            {
                Id = UITavernMealSlot.MealId.Water,
                BuyCost = 70,
                ExtraEnergy = 1,
                BellySpace = 2
            });

            Meals.Add(new MealBonusData()
            {
                Id = UITavernMealSlot.MealId.Potatoes,
                BuyCost = 50,
                BonusHealthPercent = 6
            });

            Meals.Add(new MealBonusData()
            {
                Id = UITavernMealSlot.MealId.Chicken,
                BuyCost = 180,
                BellySpace = 3,
                BonusDamagePercent = 18,
                BonusHealthPercent = 10,
            });

            Meals.Add(new MealBonusData() 
            {
                Id = UITavernMealSlot.MealId.RoastPig,
                BuyCost = 320,
                BellySpace = 4,
                ExtraEnergy = 2,
                BonusHealthPercent = 25,
                BonusDamagePercent = 10,
            });
        }

        /// <summary>
        /// Does a linear search and returns the first entry whose Id matches. MealId.None has no
        /// entry, so it returns null.
        /// </summary>
        public static MealBonusData GetMeal(MealId id)
        {
            for (int i = 0; i < Meals.Count; i++)
            {
                if (Meals[i].Id == id)
                {
                    return Meals[i];
                }
            }
            return null;
        }

    }

    void OnEnable()
    {
        // The lock display is only toggled when a lock icon is assigned.
        if (LockedIcon != null)
        {
            if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.IsMatchCompleted(
                UnlocksAfterMatch) == false)
            {
                LockedIcon.SetActive(true);
                DefaultIcon.SetActive(false);
            }
            else
            {
                LockedIcon.SetActive(false);
                DefaultIcon.SetActive(true);
            }
        }
    }

    public void OnActivate()
    {
        if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.IsMatchCompleted(
                UnlocksAfterMatch) == false)
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UIError);
            return;
        }

        MealBonusData data = MealStaticData.GetMeal(Id);

        // For example, with 100 Dinari, Potatoes at 50 is bought and leaves 50, while Chicken at
        // 180 plays the error sound.
        if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.Dinari < data.BuyCost)
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UIError);
            return;
        }

        // The new meal replaces any meal set before, and the full price is charged again each
        // time.
        SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.ActiveMeal = data.Id;
        SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.Dinari -= data.BuyCost;

        TavernBuilding.Instance.ShowTooltip(this);
        if (TavernBuilding.Instance.AcceptPurchaseSfx != null)
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(TavernBuilding.Instance.AcceptPurchaseSfx);
        }
    }

    public void CloseTooltip()
    {
        TavernBuilding.Instance.CloseTooltip();
    }
}
