using AlsaRa.Server;
using AlsaRa.Server.Triggers;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Used by the arena system and its interactions with the ai (please to increase crowd enjoyment).
/// 
/// The crowd handles the events of the game and aligns them to a pre-decided added/decreased favor
/// connected with the individual events.
/// 
/// Also handling the throwing-mechanic where the crowd is throwing stones at the enemy gladiators and
/// items (apples, cabbages, gold bags) into the arena.
/// 
/// Each favor threshold in FavorPercentToTriggerCrowdBonus drops items into the arena once it is passed.
/// </summary>
public class ArenaCrowndManager : SingletonMonoBehaviour<ArenaCrowndManager>
{
    /// <summary>
    /// These is for generic items (i.e gold bag, apples, rotting cabbages) that is not scene specific
    /// </summary>
    public GameObject[] ItemsToThrow;
    public GameObject[] StoneThrowPrefabs;

    [System.NonSerialized]
    public float CrowndFavor = 0f;

    public float CrowndFavorUpdater = 0f;

    public const float MaxCrowndFavor = 100f;
    public const float MinCrowndFavor = 0f;
    public const float MinimumCrowdFavorForUltimate = 30;

    /// <summary>
    /// The last time the crowd got pleased.
    /// </summary>
    private float LastTimeCrowdWasPleased;

    private const float PointsPenaltyForNotPleasing = 8f;

    private const float MaxTimeBeforePenaltyOccurs = 10f;

    public float?  IsUltimateActiveTimer = null;
    public float UltimateMaxTime = 0f;

    /// <summary>
    /// Favor amounts to trigger the bonus. And when the favor goes over these values a bonus will be dropped.
    /// </summary>
    public float[] FavorPercentToTriggerCrowdBonus;

    /// <summary>
    /// Array that keeps track of which bonuses have already been triggered. Get initialized when awake is called and length
    /// is equally to FavorPercentToTriggerCrowdBonus.
    /// </summary>
    private bool[] FavorBonusForCrowdTriggered;

    public AudioClip[] ThrowWindFx;

    public const float MinTimeToThrowNextStoneWithAmulet = 8f;
    public const float MaxTimeToThrowNextStoneWithAmulet = 13f;
    public const float MinTimeToThrowNextStone = 25f;
    public const float MaxTimeToThrowNextStone = 40f;



    private float? TimeToNextStoneThrow = null;

    /// <summary>
    /// Since we can upgrade the egyption amulet we need to calculate the x=min and y=max time to throw stone based on how
    /// high the current player's amulet is upgraded. 
    /// 
    /// So we pass in he current level of the amulet and its max level and then we linear interpolate between the values.
    /// 
    /// Min (x) will be (interpolated) between MinTimeToThrowNextStone and MinTimeToThrowNextStoneWithAmulet based on how high
    /// the current level is compared levelTotAmulet.
    /// Max (y) will be (interpolated) between MaxTimeToThrowNextStone and MaxTimeToThrowNextStoneWithAmulet based on how high
    /// the current level is compared levelTotAmulet.
    /// </summary>
    public static Vector2 GetActualCooldownForThrowStonesBasedOnAmuletPower (float currentLevelOfAmulet, float maxLevelOfAmulet) {
        // maxLevelOfAmulet must be above zero. Mathf.Lerp clamps percent to 0..1, so levels above
        // the max give the amulet times. Example: level 2 of 4 gives 0.5, so x = 16.5 and y = 26.5
        // seconds.
        var percent = currentLevelOfAmulet / maxLevelOfAmulet;
        return new Vector2 (Mathf.Lerp (MinTimeToThrowNextStone, MinTimeToThrowNextStoneWithAmulet, percent),
            Mathf.Lerp (MaxTimeToThrowNextStone, MaxTimeToThrowNextStoneWithAmulet, percent));
    }

    private List<GameObject> StonePool = new List<GameObject> ();

    public int MaxStones = 50;



    protected override void Awake () {
        base.Awake ();

        // With no thresholds the flag array stays null. The threshold loop in ModifyCrowdPleasure
        // then never runs, so it never reads the array.
        if (FavorPercentToTriggerCrowdBonus.Length > 0) {
            FavorBonusForCrowdTriggered = new bool[FavorPercentToTriggerCrowdBonus.Length];
        }
    }

    private void Start () {
        for (int i = 0; i < MaxStones; i++) {
            // Fills the pool up front with MaxStones inactive stones, each from a random prefab.
            // StoneThrowPrefabs must be non-empty whenever MaxStones is above zero.
            var stone = GameObject.Instantiate (StoneThrowPrefabs[UnityEngine.Random.Range(0, StoneThrowPrefabs.Length)]);
            stone.transform.SetParent (this.transform);
            stone.SetActive (false);
            StonePool.Add (stone);
        }

        if (PlayerProfile.Instance.ActiveCampaign.IsAmuletActive(ArtifactAmuletOfEgyptId.BonusStartingEnergy)) {
            // The amulet's starting favor is assigned here without the 0..100 clamp that
            // ModifyCrowdPleasure applies.
            CrowndFavor = AmuletStoreBuilding.GetExtraBonusEnergyForAmulet ();
        }


    }

    public static int GetCrowndFavorForEffect (CrowdPleasureId id) {
        switch (id) {
            case CrowdPleasureId.Hit:
                return 0;
            case CrowdPleasureId.Kill:
                return 4;
            case CrowdPleasureId.HeroHurt:
                return 0;
            case CrowdPleasureId.HeroFallDown:
                return -2;
            case CrowdPleasureId.Exhausted:
                return -3;
            case CrowdPleasureId.HeroDoubleKill:
                return 4;
            case CrowdPleasureId.HeroTripleKillAndAbove:
                return 8;
            case CrowdPleasureId.MultiDodgeWithRoll:
                return 2;
            case CrowdPleasureId.BlockAttack:
                return 2;
            case CrowdPleasureId.BackstabKill:
                return 4;
            case CrowdPleasureId.Decapitation:
                return 5;
            default:
                return 0;
        }
    }

    public void ModifyCrowdPleasure (CrowdPleasureId id) {
        // While no ultimate is possible, events are ignored entirely: favor does not change, no
        // cheer plays and nothing drops.
        if (!UIUltimate.Instance.IsUltimatePossible ()) {
            return;
        }

        CrowndFavor += GetCrowndFavorForEffect (id);

        // Only ids that reach the default case cheer up and refresh LastTimeCrowdWasPleased. These
        // are the kill events, decapitation and any id not listed. Hit, hurt, dodge and block stay
        // silent.
        switch (id) {
            case CrowdPleasureId.HeroFallDown:
            case CrowdPleasureId.Exhausted:
                ArenaAudioManager.Instance.PlayCheerDown ();
                break;
            case CrowdPleasureId.HeroHurt:
                break;
            case CrowdPleasureId.MultiDodgeWithRoll:
                break;
            case CrowdPleasureId.BlockAttack:
                break;
            case CrowdPleasureId.Hit:
                break;
            default:
                ArenaAudioManager.Instance.PlayCheerUp ();
                LastTimeCrowdWasPleased = Time.time;
                break;
        }

        // The clamp comes after the add, so favor stays within 0..100 even for negative values
        // such as Exhausted at 1.
        CrowndFavor = Mathf.Clamp (CrowndFavor, MinCrowndFavor, MaxCrowndFavor);

        // Once the player's character has used its ultimate, favor still changes, but random drops
        // and threshold bonuses stop.
        if (InputManager.Instance.MyActiveCharacter.GetComponent<Creature> ().UsedUltimate) {
            return;
        }

        switch (id) {
            
            case CrowdPleasureId.Kill:
                // RollForDrop(chance, max) has a 1-in-chance odds of dropping 1 to max items. A
                // kill drops one item 1 time in 12. A triple kill always drops 1 to 3 items.
                RollForDrop (12, 1);
                break;
            case CrowdPleasureId.BackstabKill:
                RollForDrop (3, 1);
                break;
            case CrowdPleasureId.HeroDoubleKill:
                RollForDrop (2, 2);
                break;
            case CrowdPleasureId.HeroTripleKillAndAbove:
                RollForDrop (1, 3);
                break;
            case CrowdPleasureId.Decapitation:
                RollForDrop (5, 1);
                break;
            case CrowdPleasureId.HeroHurt:
                break;
            case CrowdPleasureId.HeroFallDown:
                break;
        }

        // Each threshold is checked on its own, so the order of the array does not matter. One
        // large gain can pass several thresholds in the same call. Flags are only ever set, so
        // each threshold fires at most once while this manager lives.
        for (int i = 0; i < FavorPercentToTriggerCrowdBonus.Length; i++) {
            if (!FavorBonusForCrowdTriggered [i] && CrowndFavor >= FavorPercentToTriggerCrowdBonus [i]) {
                FavorBonusForCrowdTriggered [i] = true;

                // A threshold that is not the last one drops one item half the time. The last
                // threshold always drops three.
                if (UnityEngine.Random.Range (0, 2) == 0 || i == FavorPercentToTriggerCrowdBonus.Length-1) {
                    DropItemInArena ();

                    if (i == FavorPercentToTriggerCrowdBonus.Length - 1) {
                        DropItemInArena ();
                        DropItemInArena ();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Randomly drops items into the arena. Chance for this to happen is based on the chance variable. Also randomy creates x amount
    /// of items immediatly based on maxItems
    /// </summary>
    private void RollForDrop (int chance, int maxItems) {
        // The int overload of Random.Range excludes the upper bound. So chance 12 gives 0..11, a
        // 1-in-12 roll, and chance 1 always passes. The second call gives 1..maxItems.
        if (UnityEngine.Random.Range (0, chance) == 0) {
            var rand = UnityEngine.Random.Range (1, maxItems + 1);
            for (int i = 0; i < rand; i++) {
                DropItemInArena ();
            }
        }
    }

    /// <summary>
    /// MinCrowndFavor is also the clamp floor, so favor that was changed only through
    /// ModifyCrowdPleasure always passes this check.
    /// </summary>
    public bool HasEnoughFavorToThrowStones () {
        if (CrowndFavor >= MinCrowndFavor) {
            return true;
        }
        return false;
    }

    public bool HasEnoughFavorToCallGods () {
        // The ultimate needs at least 30 of the 100 favor.
        if (CrowndFavor >= MinimumCrowdFavorForUltimate) {
            return true;
        }
        return false;
    }

    private void Update () {
        if (HasEnoughFavorToThrowStones () && UIUltimate.Instance.IsUltimatePossible() && GameServer.Instance != null && GameServer.Instance.State == GameServer.StateId.Playing) {

            // A null timer means no throw is scheduled; the else branch then arms a delay for the
            // next frame. The countdown pauses whenever the outer conditions fail.
            if (TimeToNextStoneThrow != null) {
                TimeToNextStoneThrow -= Time.deltaTime;

                if (TimeToNextStoneThrow.Value <= 0f) {
                    // We don't want to end up with many calls to this so reset this
                    TimeToNextStoneThrow = null;

                    // If no eligible enemy exists or the pool is empty, this throw is simply
                    // skipped. The timer has already been cleared, so a fresh delay is drawn
                    // instead of retrying.
                    if (GameAIManager.Instance.gameObject.activeInHierarchy && GameAIManager.Instance.AliveGladiators.Count > 0 && StonePool.Count > 0) {
                        Creature enemy = GameAIManager.Instance.GetRandomGladiatorThatIsNotAnimal ();

                        if (enemy != null) {
                            // Taking from the end keeps RemoveAt cheap. The stone leaves the pool
                            // for good here, because it is reparented away from this manager.
                            var stone = StonePool [StonePool.Count - 1];
                            StonePool.RemoveAt (StonePool.Count - 1);
                            stone.SetActive (true);

                            AudioManager.Instance.PlaySfx (ThrowWindFx[UnityEngine.Random.Range (0, ThrowWindFx.Length)]);

                            // CrowdThrowItemsToArenaFrom must hold at least one throw point.
                            var position = ZoneManager.Instance.CrowdThrowItemsToArenaFrom[UnityEngine.Random.Range (0, ZoneManager.Instance.CrowdThrowItemsToArenaFrom.Length)];

                            stone.transform.SetParent (ZoneManager.Instance.GroundItemsRoot.transform);
                            stone.transform.position = position.transform.position;

                            stone.GetComponent<StoneThrow>().Throw (enemy);
                        }
                    }
                }
            } else {
                if (PlayerProfile.Instance.ActiveCampaign.IsAmuletActive(ArtifactAmuletOfEgyptId.TheChosenOne)) {
                    var timeToThrowStone = AmuletStoreBuilding.GetTimesToThrowStonesAmulet ();
                    // Float Random.Range includes both ends: 8..13 seconds with the amulet's base
                    // values, 25..40 without the amulet.
                    TimeToNextStoneThrow = UnityEngine.Random.Range (timeToThrowStone.x, timeToThrowStone.y);
                } else {
                    TimeToNextStoneThrow = UnityEngine.Random.Range (MinTimeToThrowNextStone, MaxTimeToThrowNextStone);
                }
            }
        }

        if (IsUltimateActiveTimer != null) {
            IsUltimateActiveTimer = IsUltimateActiveTimer - Time.deltaTime;

            if (IsUltimateActiveTimer != null && IsUltimateActiveTimer <= 0f) {
                this.IsUltimateActiveTimer = null;
                // Ending the ultimate counts as pleasing the crowd.
                LastTimeCrowdWasPleased = Time.time;
            } else {
                // While the ultimate runs, the displayed value shows the remaining time as a share
                // of 100. With 3 of 6 seconds left it shows 50. UltimateMaxTime must be non-zero.
                this.CrowndFavorUpdater = (IsUltimateActiveTimer.Value / UltimateMaxTime) * MaxCrowndFavor;
            }
        }
        else {
            // Otherwise the displayed value eases toward the real favor. Each frame it closes 2 ×
            // deltaTime of the gap, about 3% per frame at 60 fps.
            this.CrowndFavorUpdater = Mathf.Lerp (this.CrowndFavorUpdater, this.CrowndFavor, 2 * Time.deltaTime);
        }
    }

    /// <summary>
    /// Since we want to keep a reference of items inside the prefab we don creating a single item that contains multiple of the same
    /// prefab. Instead we have to do this little semi-duplicated thing for simplicity. Looking back we could just have created a single object and then
    /// statically assigned the contents of the 'items to throw' and then just send in InitParams instead, but this does not apply the gravity force for
    /// some reason. Which means the items fall straight to the ground instead of being further away from the path the thrower is facing.
    /// </summary>
    public void DropItemInArena () {
        // No items are thrown once only the last two gladiators remain.
        if (ZoneManager.Instance.GetTrigger<GladiatorWaveManagerTrigger> ().IsOnLast2GladiatorsInGame ()) {
            return;
        }
        ZoneManager.Instance.GetRandomWaypoint (InputManager.Instance.MyActiveCharacter.GetComponent<Creature> (), 0, float.MaxValue);
        var position = ZoneManager.Instance.CrowdThrowItemsToArenaFrom[UnityEngine.Random.Range (0, ZoneManager.Instance.CrowdThrowItemsToArenaFrom.Length)];
        // Items thrown from the first throw point fly right and items from every other point fly
        // left, so the order of CrowdThrowItemsToArenaFrom matters.
        StartCoroutine (ThrowObject (position, position == ZoneManager.Instance.CrowdThrowItemsToArenaFrom[0] ? CreatureForwardDirectionId.Right : CreatureForwardDirectionId.Left));
    }

    IEnumerator ThrowObject (GameObject from, CreatureForwardDirectionId direction) {
        // Every ItemsToThrow prefab needs a GoldBagLoot component; each step below reads it.
        var item = GameObject.Instantiate (ItemsToThrow[UnityEngine.Random.Range (0, ItemsToThrow.Length)]);
        AudioManager.Instance.PlaySfx (ThrowWindFx[UnityEngine.Random.Range (0, ThrowWindFx.Length)]);

        // This is a weighted pick of nine entries: gold bag 5/9, apple 3/9 and cabbage 1/9.
        List<ArenaItemToThrowId> listOfItems = new List<ArenaItemToThrowId> ();
        listOfItems.Add (ArenaItemToThrowId.Apple);
        listOfItems.Add (ArenaItemToThrowId.Apple);
        listOfItems.Add (ArenaItemToThrowId.Apple);
        listOfItems.Add (ArenaItemToThrowId.Cabbage);

        listOfItems.Add (ArenaItemToThrowId.GoldBag);
        listOfItems.Add (ArenaItemToThrowId.GoldBag);
        listOfItems.Add (ArenaItemToThrowId.GoldBag);
        listOfItems.Add (ArenaItemToThrowId.GoldBag);
        listOfItems.Add (ArenaItemToThrowId.GoldBag);

        // Gold is set before the item type is chosen, so it is assigned even when the item is not
        // a gold bag. Range(4, 7) yields 4, 5 or 6.
        item.GetComponent<GoldBagLoot> ().Gold = Helper.Percent (ArenaBattleGenerator.Instance.ActiveMatch.DenariiReward, UnityEngine.Random.Range (4, 7));

        var itemToThrow = listOfItems[UnityEngine.Random.Range (0, listOfItems.Count)];
        item.GetComponent<GoldBagLoot> ().SetItemType (itemToThrow);

        item.transform.SetParent (ZoneManager.Instance.GroundItemsRoot.transform);
        item.transform.position = from.transform.position;

        item.GetComponent<GoldBagLoot> ().ForwardDirection = direction;
        item.GetComponent<GoldBagLoot> ().Play();
        // Pickup is enabled one frame after Play, so the item cannot be collected on the frame it
        // spawns.
        yield return null;
        item.GetComponent<GoldBagLoot> ().IsReadyToPickup = true;
    }
}
