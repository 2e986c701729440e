/*
 * Arena pickup thrown into play as a gold bag, cabbage or apple. SetItemType shows the visual for
 * the chosen type. DropAt places it VerticalDistance above the drop point and starts MakeFadeIn,
 * which eases it down, credits Gold to the campaign, shows the amount and destroys the object.
 * While IsReadyToPickup is set, Update checks the player's avatar distance and applies the reward
 * for the item's type.
 */
using AlsaRa.Server.Scripts;
using AlsaRa.Server.Triggers;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AlsaRa.Server
{
    [System.Serializable]
    public class GoldBagLoot : ArenaThrowItemEffect
    {
        public GameObject[] Items;
        public ArenaItemToThrowId ItemType;
        public float PickupDistance;
        public int Gold;
        public float UpSpeed;
        public float VerticalDistance;
        public AudioClip[] PickupSfx;
        private Vector2 DropPosition;
        public bool IsReadyToPickup;
        private void OnDestroy()
        {
            enabled = false;
        }
        /// <summary>
        /// Items is indexed by the enum's integer value, so its order must follow
        /// ArenaItemToThrowId. Every child is hidden before the chosen one is shown.
        /// </summary>
        public void SetItemType(ArenaItemToThrowId id)
        {
            ItemType = id;
            RootObjectParent = Items[(int)id];
            for (int i = 0; i < Items.Length; i++)
            {
                Items[i].SetActive(false);
            }
            RootObjectParent.SetActive(true);
            
        }
        public void DropAt(Vector2 position)
        {
            DropPosition = position;
            this.transform.position = position;
            this.transform.position += new Vector3(0f, VerticalDistance, 0f);

            StartCoroutine(MakeFadeIn(VerticalDistance, UpSpeed));
        }
        private void Update()
        {
            if (IsReadyToPickup)
            {
                if (SingletonMonoBehaviour<InputManager>.Instance != null)
                {
                    // Measures to the visible child's transform, not to this object's own
                    // transform; the Vector2 conversion drops z.
                    if (Vector2.Distance(SingletonMonoBehaviour<InputManager>.Instance.PlayerRef.MyAvatar.transform.position, RootObjectParent.transform.position) <= PickupDistance)
                    {
                        if (ItemType == ArenaItemToThrowId.GoldBag)
                        {
                            SingletonMonoBehaviour<ZoneManager>.Instance.GetTrigger<GladiatorWaveManagerTrigger>().ExtraGoldEarnedDuringArena += Gold; //extra
                            BaseScript.PlayTextEffect("DefaultTextEffect", SingletonMonoBehaviour<InputManager>.Instance.PlayerRef.MyAvatar.Position + new Vector2(0f, 0.69f), "+" + Gold);
                        }
                        else if (ItemType == ArenaItemToThrowId.Cabbage)
                        {
                            // For a cabbage, 10 is passed to Helper.Percent of the active
                            // character's MaxHealth; for an apple, 5.
                            var healing = Helper.Percent(SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>().Attributes.MaxHealth, 10);
                            SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>().Heal(healing, null);
                        }
                        else if (ItemType == ArenaItemToThrowId.Apple)
                        {
                            var healing = Helper.Percent(SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>().Attributes.MaxHealth, 5);
                            SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>().Heal(healing, null);
                        }
                        // PickupSfx must not be empty: the int Random.Range excludes its maximum,
                        // so an empty array yields index 0 and the lookup throws.
                        SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(PickupSfx[Random.Range(0, PickupSfx.Length)]);
                        GameObject.Destroy(gameObject);
                    }
                }
            }
        }
        /// <summary>
        /// Runs for 1/speed seconds of unscaled time, so UpSpeed 2 gives 0.5 s, and Time.timeScale
        /// does not change its length. Each frame the height is eased from height toward 0 and
        /// re-applied on top of DropPosition.
        /// </summary>
        private IEnumerator MakeFadeIn(float height, float speed)
        {
            float timeStarted = Time.unscaledTime;
            float timeLength = 1f / speed;
            while (Time.unscaledTime - timeStarted < timeLength)
            {
                float y = Interpolations.GetValue(height, 0f, InterpolationTypeId.BackEaseIn, timeStarted, timeLength);

                transform.position = DropPosition;
                transform.position += new Vector3(0f, y, 0f);

                yield return null;
            }
            // Snapped to DropPosition because the loop can exit before the eased height lands
            // exactly on 0.
            transform.position = DropPosition;
            IsReadyToPickup = true;
            SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.Dinari += Gold;
            SingletonMonoBehaviour<UIGame>.Instance.UpdateGold();
            BaseScript.PlayTextEffect("DefaultTextEffect", DropPosition + new Vector2(0f, 1f), Gold.ToString()); ;
            Destroy(gameObject);
        }
    }
}
