/*
 * Drives the player's gladiator in the city scene: on load it dresses the gladiator from the
 * active campaign and plays a scripted walk between waypoints chosen by the static ArriveId, then
 * turns input into movement and building actions. Movement is split across frames: MoveDirection
 * records a direction and sets CameraPositionEffect.IsYEnabled, Update reads that flag to ramp
 * MyCurrentMovementSpeed and then clears it, and FixedUpdate moves the rigidbody. DisableAllInput
 * gates both input paths; it is false during the scripted walk and set true when the walk ends.
 * Update also refreshes the Dinari display and lets visible buildings speak random lines on a
 * timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using AlsaRa.Server;
using TMPro;

public class VillageActionsManager : SingletonMonoBehaviour<VillageActionsManager>
{
    /// <summary>
    /// Static, so it keeps its value across scene loads; Start reads it to choose the arrival
    /// waypoints and music, and it starts as FromMainMenu.
    /// </summary>
    public static ArriveAtCityFromWhereId ArriveId = ArriveAtCityFromWhereId.FromMainMenu;

    /// <summary>
    /// Shopping counts as in progress only when this and BuildingCurrentlyShopping are both
    /// non-null; movement is then blocked and PerformAction forwards input to this building.
    /// </summary>
    [NonSerialized] public VillageBuilding BuildingInShopingRange;
    [NonSerialized] public VillageBuilding BuildingCurrentlyShopping;
    public GameObject DinariTextUI;
    public TextMeshProUGUI DinariTextUITextMesh;
    public GameObject MyGladiator;

    public float MovementSpeed;

    public GameObject TavernEntrytWaypoint;
    public GameObject TavernArriveWaypoint;

    public GameObject EnterRomeWaypoint;
    public GameObject ArriveRomeWaypoint;

    public GameObject ArenaWaypoint;
    public GameObject ArenaMoveAfterExitWaypoint;

    public TextureCollision CollisionMap;
    /// <summary>
    /// True if the previous PerformHeroMovement call moved, so the run and stand animations start
    /// only when that changes.
    /// </summary>
    private bool WasMovingLastFrame;

    public VillageBuilding[] AllBuildings;

    public float VerticalCameraOffsetFromCharacterPosition;
    /// <summary>
    /// Current speed, ramped between 0 and MovementSpeed by Update and used by both the scripted
    /// walk and FixedUpdate.
    /// </summary>
    float MyCurrentMovementSpeed;
    public GameObject GladiatorTemplate;

    public AudioClip MusicTrack;
    public GameObject InsideBuildingUIRoot;
    public GameObject InsideBuildingUIRootPages;
    public VillagePet MyPet;

    public GameObject ActiveShopTitle;
    public GameObject ActiveShopDescription;

    public AudioClip[] RunFootsteps;
    /// <summary>
    /// Time.time of the last footstep; reset to 0 when stopped so the next step sounds as soon as
    /// movement resumes, once Time.time exceeds the footstep frequency.
    /// </summary>
    float LastTimePlayedFootstep;

    /// <summary>
    /// Input is accepted only while this is true; MoveFromTo sets it false while the scripted walk
    /// runs and true when the walk finishes.
    /// </summary>
    public bool DisableAllInput { get; set; }
    /// <summary>
    /// Set by MoveDirection in collision mode and applied each physics step by FixedUpdate; it
    /// stays set until PerformHeroMovement clears it on a call without allowed movement.
    /// </summary>
    Vector2 MovementDirectionForRigidBody = Vector2.zero;

    protected override void Awake()
    {
        base.Awake();
        SingletonMonoBehaviour<TutorialManager>.Instance.CloseFullScreenTutorial();
        //Initializing filters requires some things enabled. Doing it in awake, prevents visual flickers on select pages.
        InsideBuildingUIRoot.SetActive(true);
        // Every direct child page is activated as well as the root, so each one initialises in
        // this frame.
        for (int i = 0; i < InsideBuildingUIRootPages.transform.childCount; i++)
        {
            InsideBuildingUIRootPages.transform.GetChild(i).gameObject.SetActive(true);
        }
        // Only the root is hidden afterwards; the pages stay active beneath it.
        StartCoroutine(HideUIAfterFirstUpdate());
    }

    IEnumerator HideUIAfterFirstUpdate()
    {
        // Two frames pass with the UI active before the root is hidden.
        yield return null;
        yield return null;
        InsideBuildingUIRoot.SetActive(false);
    }

    void Start()
    {
        // The material is created from the profile's stored dynamic texture first, then
        // RefreshGladiator applies armor, skins and equipment from the active campaign.
        MyGladiator.GetComponent<AvatarClothesSystem>().CreateMaterial_FromDynamic(AvatarClothesSystem.GetPlatformFormatForDynamicTexture(), SingletonMonoBehaviour<PlayerProfile>.Instance.LastKnownGladiatorDynamicTexture);
        RefreshGladiator();

        // Each arrival case faces the gladiator right, puts gladiator and pet on a start waypoint,
        // snaps the camera there and starts a walk to a second waypoint; the arena case does not
        // call PlayMusic.
        if (ArriveId == ArriveAtCityFromWhereId.FromMainMenu)
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlayMusic(MusicTrack, 1.8f);

            WorldClientObject.FaceDirection(MyGladiator.GetComponent<CreatureClientObject>().VisualsRoot, CreatureForwardDirectionId.Right);
            ResetGladiatorPositionTo(EnterRomeWaypoint);

            SingletonMonoBehaviour<CameraTarget>.Instance.ResetTargetPositionTo(EnterRomeWaypoint.transform.position);
            StartCoroutine(MoveFromTo(EnterRomeWaypoint, ArriveRomeWaypoint, 1));
        }
        else if (ArriveId == ArriveAtCityFromWhereId.FromArena)
        {
            WorldClientObject.FaceDirection(MyGladiator.GetComponent<CreatureClientObject>().VisualsRoot, CreatureForwardDirectionId.Right);
            ResetGladiatorPositionTo(ArenaWaypoint);

            SingletonMonoBehaviour<CameraTarget>.Instance.ResetTargetPositionTo(ArenaWaypoint.transform.position);
            StartCoroutine(MoveFromTo(ArenaWaypoint, ArenaMoveAfterExitWaypoint, 1));
        }
        else if (ArriveId == ArriveAtCityFromWhereId.FromGreekOrAfrikanOutro)
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlayMusic(MusicTrack, 0);

            WorldClientObject.FaceDirection(MyGladiator.GetComponent<CreatureClientObject>().VisualsRoot, CreatureForwardDirectionId.Right);
            ResetGladiatorPositionTo(TavernEntrytWaypoint);

            SingletonMonoBehaviour<CameraTarget>.Instance.ResetTargetPositionTo(TavernEntrytWaypoint.transform.position);
            StartCoroutine(MoveFromTo(TavernEntrytWaypoint, TavernArriveWaypoint, 1));
        }

        if (SingletonMonoBehaviour<PlayerProfile>.Instance.LastMatchWasFirstTimeVictory == true)
            SingletonMonoBehaviour<TutorialManager>.Instance.ShowTimedMessageAfterBattle(SingletonMonoBehaviour<PlayerProfile>.Instance.LastMatchBattled);

        // The exclamation mark is only turned on here, when unspent skill points remain.
        if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.GetSkillPointsAvailable() > 0)
            CombatTrainingBuilding.Instance.ExclamationMark.SetActive(true);
        // Both conditions are needed: the FoundryLeadEngravedAmulet is worn and the campaign has
        // at least 15 stars.
        if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.AmuletWearing == ArtifactAmuletOfEgyptId.FoundryLeadEngravedAmulet)
            if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.GetTotalStarsAchieved() >= 15)
            {
                AmuletStoreBuilding.Instance.ExclamationMark.SetActive(true);
            }
        SingletonMonoBehaviour<RichPresenceManager>.Instance.SetPresence(PresenceId.CityOfRome, null);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Null-checked because the camera singleton may already be gone when this object is
        // destroyed.
        if (SingletonMonoBehaviour<CameraPositionEffect>.Instance != null)
        {
            SingletonMonoBehaviour<CameraPositionEffect>.Instance.IsYEnabled = false;
        }
    }

    void Update()
    {
        // IsYEnabled is true only if MoveDirection ran since the previous Update cleared it, so
        // here it means the gladiator moved.
        if (SingletonMonoBehaviour<CameraPositionEffect>.Instance.IsYEnabled == true)
        {
            // Speed rises at twice MovementAcceleration per second up to MovementSpeed; for
            // example with MovementAcceleration 5 and MovementSpeed 3 the cap is reached after 3 /
            // 10 = 0.3 seconds of movement.
            MyCurrentMovementSpeed += Time.deltaTime * CreatureMovement.MovementAcceleration * 2;
            if (MyCurrentMovementSpeed >= MovementSpeed)
                MyCurrentMovementSpeed = MovementSpeed;

            if (Time.time - LastTimePlayedFootstep >= SingletonMonoBehaviour<AudioManager>.Instance.RunFootstepFrequency)
            {
                // The int overload of Random.Range excludes its upper bound, so any clip in
                // RunFootsteps can be chosen.
                AudioClip footstepToUse = RunFootsteps[UnityEngine.Random.Range(0, RunFootsteps.Length)];
                SingletonMonoBehaviour<AudioManager>.Instance.PlayFootstep(footstepToUse);
                LastTimePlayedFootstep = Time.time;
            }
        }
        else
        {
            LastTimePlayedFootstep = 0;
            // Deceleration mirrors the ramp-up with MovementDeceleration, and speed never drops
            // below 0.
            MyCurrentMovementSpeed -= Time.deltaTime * CreatureMovement.MovementDeceleration * 2;
            if (MyCurrentMovementSpeed <= 0)
                MyCurrentMovementSpeed = 0;
        }

        //Checking the flag means that it will unset it. Who knows when the flag will be considered by the camera.
        //Because of that we are going to forcefully disable it every frame.
        SingletonMonoBehaviour<CameraPositionEffect>.Instance.IsYEnabled = false;

        DinariTextUI.GetComponent<TextMeshProUGUI>().text = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.Dinari.ToString();
        // The first child's text is kept identical to the Dinari text each frame.
        DinariTextUI.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = DinariTextUI.GetComponent<TextMeshProUGUI>().text;

        SayRandomThings();
    }

    /// <summary>
    /// Gladiator and pet are put on the same point; the pet's facing is applied to its first child
    /// rather than its root.
    /// </summary>
    public void ResetGladiatorPositionTo(GameObject root)
    {
        WorldClientObject.FaceDirection(MyGladiator.GetComponent<CreatureClientObject>().VisualsRoot, CreatureForwardDirectionId.Right);
        MyGladiator.transform.position = root.transform.position;
        MyPet.transform.position = root.transform.position;
        WorldClientObject.FaceDirection(MyPet.transform.GetChild(0).gameObject, CreatureForwardDirectionId.Right);
    }

    /// <summary>
    /// Static, so it can dress any AvatarClothesSystem from raw ids. Shield and weapon are looked
    /// up in PreloadedHeroWeaponsAndShields by UniqueAssetId; an id with no match is skipped, so
    /// the equipment list holds zero, one or two items, shield before weapon.
    /// </summary>
    public static void RefreshMyGladiator(AvatarClothesSystem clothesSystem,long armor,long shield,long weapon, List<GladiatorDataStruct.GroupSubskins> subskins, GladiatorRaceId race = GladiatorRaceId.Greek )
    {
        List<AssetId> parts = new List<AssetId>();
        parts.Add(new AssetId(shield));
        parts.Add(new AssetId(weapon));
        List<EquipableItem> newEquipment = new List<EquipableItem>();

        for (int i = 0; i < parts.Count; i++)
        {
            for (int j = 0; j < SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.PreloadedHeroWeaponsAndShields.Length; j++)
            {
                if (SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.PreloadedHeroWeaponsAndShields[j].GetComponent<EquipmentItemData>().UniqueAssetId == parts[i])
                {
                    newEquipment.Add(SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.PreloadedHeroWeaponsAndShields[j]);
                    break;
                }
            }
        }
        //Find clothes.
        HeroGladiatorWeaponArmorSkin clothes = null;
        // Armor is matched on the numeric Id of each preloaded skin, and the first match wins.
        for (int i = 0; i < SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.PreloadedHeroSkins.Length; i++)
        {
            if (SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.PreloadedHeroSkins[i].UniqueAssetId.Id == armor)
            {
                clothes = SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.PreloadedHeroSkins[i];
                break;
            }
        }
        //Apply armor
        clothesSystem.ApplyFullTexture(SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.DefaultGladiatorTexture);
        // Textures are applied in a fixed order: the default gladiator texture, then the body
        // textures for African or Egyptian (any other race keeps the default), then the armor's
        // textures, then matching subskins.
        if (race == GladiatorRaceId.African)
        {
            clothesSystem.CopyHardwareAllTextures(SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.AfrikanBodyTextures);
        }
        else if (race == GladiatorRaceId.Egyptian)
        {
            clothesSystem.CopyHardwareAllTextures(SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.EgyptBodyTextures);
        }

        // Subskins are only considered when the armor has textures of its own.
        if (clothes.Textures != null && clothes.Textures.Length > 0)
        {
            clothesSystem.CopyHardwareAllTextures(clothes.Textures);
            if (subskins != null)
            {
                for (int i = 0; i < subskins.Count; i++)
                {
                    // A stored entry applies only when its DefaultFullArmor is the worn armor; its
                    // GroupId then selects the armor's subskin group and ActiveIndex the part, so
                    // GroupId 2 with ActiveIndex 1 uses SkinParts[1] of the group whose GroupId is
                    // 2.
                    if (subskins[i].DefaultFullArmor.Id == armor)
                    {
                        for (int k = 0; k < clothes.Subskins.Length; k++)
                        {
                            if (clothes.Subskins[k].GroupId == subskins[i].GroupId)
                            {
                                HeroGladiatorSubskin skinToWear = clothes.Subskins[k].SkinParts[subskins[i].ActiveIndex];
                                for (int j = 0; j < skinToWear.Textures.Length; j++)
                                {
                                    clothesSystem.CopyHardwareAllTextures(skinToWear.Textures);
                                }
                            }
                        }
                    }
                }
            }
        }
        //Apply weapons
        clothesSystem.ApplyNewEquipment(newEquipment, false);
    }

    public void RefreshGladiator()
    {
        // Reads armor, shield, weapon, subskins and race from the active campaign's gladiator.
        RefreshMyGladiator(MyGladiator.GetComponent<AvatarClothesSystem>(), SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.ArmorWearing.Id, SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.ShieldNetUsing.Id, SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.WeapongUsing.Id, 
            SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.ActiveSkins2, SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.Race);
    }

    /// <summary>
    /// With applyCollision true it only records the direction, vertical scaled by
    /// VerticalMovementPenalty, and FixedUpdate moves the rigidbody, so physics collisions apply
    /// and movementScale is ignored. With false it moves the transform directly by offsets times
    /// deltaTime times MyCurrentMovementSpeed times movementScale. Example with penalty 0.5:
    /// offsets (0.6, 0.8) store (0.6, 0.4).
    /// </summary>
    public void MoveDirection(Vector2 offsets, float movementScale = 1, bool applyCollision = true)
    {
        Vector2 newOffsets = Vector2.zero;

        if (applyCollision == true)
        {
            newOffsets.x += offsets.x;
            newOffsets.y += offsets.y * CreatureMovement.VerticalMovementPenalty;
            MovementDirectionForRigidBody = newOffsets;
        }
        else
        {
            newOffsets.x += (offsets.x * (Time.deltaTime * MyCurrentMovementSpeed)) * movementScale;
            newOffsets.y += (offsets.y * (Time.deltaTime * MyCurrentMovementSpeed) * movementScale) * CreatureMovement.VerticalMovementPenalty;
            MyGladiator.transform.position += new Vector3(newOffsets.x, newOffsets.y, 0);
        }

        // Facing changes only on nonzero horizontal input, so purely vertical movement keeps the
        // last facing.
        if (offsets.x > 0)
        {
            WorldClientObject.FaceDirection(MyGladiator.GetComponent<CreatureClientObject>().VisualsRoot, CreatureForwardDirectionId.Right);
        }
        else if (offsets.x < 0)
        {
            WorldClientObject.FaceDirection(MyGladiator.GetComponent<CreatureClientObject>().VisualsRoot, CreatureForwardDirectionId.Left);
        }
        // Marks this frame as moving so the next Update accelerates and plays footsteps.
        SingletonMonoBehaviour<CameraPositionEffect>.Instance.IsYEnabled = true;
    }

    void FixedUpdate()
    {
        Rigidbody2D rb = MyGladiator.GetComponent<Rigidbody2D>();
        // The step scales with MyCurrentMovementSpeed, so a new movement starts slowly while
        // Update ramps the speed up from 0.
        rb.MovePosition(rb.position + MovementDirectionForRigidBody * Time.fixedDeltaTime * MyCurrentMovementSpeed);
    }

    public void Speak(string text)
    {
        MyGladiator.GetComponent<CreatureClientObject>().OverheadChatInstance.Speak(text);
    }

    /// <summary>
    /// Scripted arrival walk: input stays off throughout, and the gladiator moves in a straight
    /// line without collision.
    /// </summary>
    IEnumerator MoveFromTo(GameObject start, GameObject end, float movementScale)
    {
        DisableAllInput = false;

        // Three frames pass before positions and distances are read.
        yield return null;
        yield return null;
        yield return null;

        Vector2 direction = (Vector2)(end.transform.position - start.transform.position);
        float distanceToTravel = Vector2.Distance(end.transform.position, start.transform.position);

        // The pet is placed just above the destination at once instead of walking.
        MyPet.transform.position = end.transform.position + new Vector3(0, 0.1f, 0);
        // With zero distance the gladiator is neither moved to start nor set running, and the loop
        // below ends on its first check since a distance of at least 0 is always reached.
        if (distanceToTravel > 0)
        {
            MyGladiator.transform.position = start.transform.position;
            MyGladiator.GetComponent<CreatureAnimationClientObject>().Run(MovementSpeed);

            SingletonMonoBehaviour<CameraTarget>.Instance.TargetToFollow = new Vector3(MyGladiator.transform.position.x, MyGladiator.transform.position.y + VerticalCameraOffsetFromCharacterPosition);
            yield return null;
        }

        // MoveDirection sets IsYEnabled on each step, so Update keeps accelerating during the
        // walk.
        while (true)
        {
            MoveDirection(direction.normalized,movementScale, false);
            SingletonMonoBehaviour<CameraTarget>.Instance.TargetToFollow = new Vector3(MyGladiator.transform.position.x, MyGladiator.transform.position.y + VerticalCameraOffsetFromCharacterPosition);

            // The walk ends once the distance from start reaches the original distance; any
            // overshoot from the last step is removed by snapping to end below.
            if (Vector2.Distance(MyGladiator.transform.position, start.transform.position) >= distanceToTravel)
            {
                break;
            }
            yield return null;
        }

        MyGladiator.transform.position = end.transform.position;
        MyGladiator.GetComponent<CreatureAnimationClientObject>().Stand();

        // Input is enabled only after arrival, and the movement tutorial is requested once per
        // lifetime.
        DisableAllInput = true;

        SingletonMonoBehaviour<TutorialManager>.Instance.ShowFullscreenTutorial(TutorialId.Movement, shouldBeShownOnlyOnceInLifetime: true);
    }

    /// <summary>
    /// Takes raw input offsets; any one of the blocking conditions below stops movement for this
    /// call.
    /// </summary>
    public void PerformHeroMovement(Vector2 offsets)
    {
        bool allow = true;

        if (SingletonMonoBehaviour<TutorialManager>.Instance.IsThereActiveTutorial() && SingletonMonoBehaviour<TutorialManager>.Instance.IsActiveTutorialFullscreen() == true)
        {
            allow = false;
        }

        if (SingletonMonoBehaviour<OptionsManager>.Instance.IsVisible() == true)
        {
            allow = false;
        }

        if (DisableAllInput == false)
        {
            allow = false;
        }

        if (SingletonMonoBehaviour<VillageActionsManager>.Instance.BuildingInShopingRange != null && SingletonMonoBehaviour<VillageActionsManager>.Instance.BuildingCurrentlyShopping != null)
        {
            allow = false;
        }

        if (offsets == Vector2.zero)
        {
            allow = false;
        }

        if (allow == true)
        {
            // Normalising makes diagonal input move no faster than straight input.
            offsets.Normalize();
            if (WasMovingLastFrame == false)
                MyGladiator.GetComponent<CreatureAnimationClientObject>().Run(MovementSpeed);

            SingletonMonoBehaviour<VillageActionsManager>.Instance.MoveDirection(offsets);
            WasMovingLastFrame = true;
        }
        else
        {
            // Clearing the stored direction stops FixedUpdate from moving the rigidbody while
            // movement is blocked.
            MovementDirectionForRigidBody = Vector2.zero;
            if (WasMovingLastFrame == true)
                MyGladiator.GetComponent<CreatureAnimationClientObject>().Stand();
            WasMovingLastFrame = false;
        }

        // The camera target follows the gladiator on every call, moving or not.
        SingletonMonoBehaviour<CameraTarget>.Instance.TargetToFollow = new Vector3(MyGladiator.transform.position.x, MyGladiator.transform.position.y + VerticalCameraOffsetFromCharacterPosition);

    }

    /// <summary>
    /// Routes a hotkey to the first handler that claims it: fullscreen tutorial, options menu, any
    /// other tutorial, the building being shopped, then the city's own Menu and MainActionButton
    /// handling. Nothing happens while DisableAllInput is false.
    /// </summary>
    public void PerformAction(HotkeyId id, GamepadButtonId triggerButton, GamepadInput gamepad)
    {
        if (DisableAllInput == false)
            return;

        if (SingletonMonoBehaviour<TutorialManager>.Instance.IsThereActiveTutorial() && SingletonMonoBehaviour<TutorialManager>.Instance.IsActiveTutorialFullscreen() == true)
        {
            SingletonMonoBehaviour<TutorialManager>.Instance.PerformAction(id, gamepad);
            return;
        }

        if (SingletonMonoBehaviour<OptionsManager>.Instance.IsVisible() == true)
        {
            SingletonMonoBehaviour<OptionsManager>.Instance.PerformAction(id, triggerButton, gamepad);
            return;
        }

        if (SingletonMonoBehaviour<TutorialManager>.Instance.IsThereActiveTutorial())
        {
            SingletonMonoBehaviour<TutorialManager>.Instance.PerformAction(id, gamepad);
            return;
        }

        if (SingletonMonoBehaviour<VillageActionsManager>.Instance.BuildingInShopingRange != null && SingletonMonoBehaviour<VillageActionsManager>.Instance.BuildingCurrentlyShopping != null)
        {
            SingletonMonoBehaviour<VillageActionsManager>.Instance.BuildingInShopingRange.PerformAction(id, gamepad);
            return;
        }

        if (id == HotkeyId.Menu)
        {
            if (SingletonMonoBehaviour<OptionsManager>.Instance.IsVisible() == false)
            {
                SingletonMonoBehaviour<OptionsManager>.Instance.Show();
            }
        }
        else if (id == HotkeyId.MainActionButton)
        {
            // A building opens only if one is in range and unlocked; the gladiator is set to stand
            // first.
            if (SingletonMonoBehaviour<VillageActionsManager>.Instance.BuildingInShopingRange != null)
            {
                if (SingletonMonoBehaviour<VillageActionsManager>.Instance.BuildingInShopingRange.IsUnlocked() == true)
                {
                    MyGladiator.GetComponent<CreatureAnimationClientObject>().Stand();
                    SingletonMonoBehaviour<VillageActionsManager>.Instance.BuildingInShopingRange.OnActivate();
                }
            }
        }
    }

    /// <summary>
    /// Always returns false, so SayRandomThings never returns early through this check.
    /// </summary>
    public bool AreAnyOverlaysActivatedOrInConversation()
    {
        return false;
    }


    /// <summary>
    /// Countdown in seconds until the next random line; SayRandomThings picks a speaker when it
    /// reaches 0.
    /// </summary>
    float TimeElapsedSinceLastRandomThingSaid = 0;
    /// <summary>
    /// Last building that spoke; it is left out of the next random pick.
    /// </summary>
    VillageBuilding LastVillageNPCSaidSomethingRandom = null;
    public float MinimumTimeBeforeSayRandomThing;
    public float MaximumTimeBeforeSayRandomThing; 

    public void SaySpecificThing(VillageBuilding npc, string text, bool keepon = false)
    {
        // Sets the countdown to 6 seconds, so no random line follows sooner.
        TimeElapsedSinceLastRandomThingSaid = 6;
        npc.OverheadTalk.GetComponent<OverheadTextClientObject>().Speak(text);
        LastVillageNPCSaidSomethingRandom = npc;
    }

    public void SayRandomThings()
    {
        if (AreAnyOverlaysActivatedOrInConversation() == true)
            return;

        // Decreases by deltaTime on each Update call.
        TimeElapsedSinceLastRandomThingSaid -= Time.deltaTime;

        if (TimeElapsedSinceLastRandomThingSaid <= 0)
        {
            List<VillageBuilding> VisibleBuildings = new List<VillageBuilding>();

            // A building qualifies if it is active in the hierarchy, did not speak last, and sits
            // in the middle 60% of the viewport horizontally; viewport x 0.15 or 0.85 is skipped,
            // 0.5 qualifies.
            for (int i = 0; i < AllBuildings.Length; i++)
            {
                if (AllBuildings[i].gameObject.activeInHierarchy == false)
                    continue;

                if (LastVillageNPCSaidSomethingRandom != null)
                {
                    if (LastVillageNPCSaidSomethingRandom == AllBuildings[i])
                    {
                        continue;
                    }
                }

                Vector3 pos = SingletonMonoBehaviour<WorldCameraManager>.Instance.CameraRef.WorldToViewportPoint(AllBuildings[i].transform.position);
                if (pos.x < 0.2f || pos.x > 0.8f)
                {
                    continue;
                }
                VisibleBuildings.Add(AllBuildings[i]);
            }

            // This random delay stands only when no building qualifies; a chosen speaker goes
            // through SaySpecificThing, which overwrites it with 6.
            TimeElapsedSinceLastRandomThingSaid = UnityEngine.Random.Range(MinimumTimeBeforeSayRandomThing, MaximumTimeBeforeSayRandomThing);

            if (VisibleBuildings.Count > 0)
            {
                int randomNPC = UnityEngine.Random.Range(0, VisibleBuildings.Count);
                string text = VisibleBuildings[randomNPC].RandomTalk[UnityEngine.Random.Range(0, VisibleBuildings[randomNPC].RandomTalk.Length)];
                SaySpecificThing(VisibleBuildings[randomNPC], text);
                LastVillageNPCSaidSomethingRandom = VisibleBuildings[randomNPC];
            }
            else
            {
                // With no candidate the last speaker is forgotten, so it can be picked again next
                // time.
                LastVillageNPCSaidSomethingRandom = null;
            }
        }
    }

    /// <summary>
    /// Start maps each value to a start and end waypoint: main menu to the Rome entrance, arena to
    /// the arena exit, the outro to the tavern.
    /// </summary>
    public enum ArriveAtCityFromWhereId
    {
        FromMainMenu,
        FromArena,
        FromGreekOrAfrikanOutro,
    }
}
