/*
 * Runs the village temple screen, where the player picks which god's ultimate ability to equip and
 * which god gets the favourite bonus. OnActivate borrows PetShopBuilding's render-texture root and
 * camera, shows only its child 4, and gives the gladiator a default ultimate if it has none. It
 * then rebuilds the unlocked-god list, greys out locked icons and puts the selector on the
 * equipped god. PerformAction turns hotkeys into selector moves, equipping or favouriting, and
 * each change goes back through SelectGodByIndex to refresh the markers and tooltip.
 * AbilityPerGod, AllAvailableGods, HorizontalScrollPerGod and the children of
 * AbilityListContentRoot are read as parallel arrays indexed by slot position.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TempleBuilding : VillageBuilding {
  protected override void Awake() {
    base.Awake();
    // The static instance is set here and cleared in OnDestroy, so Instance is null whenever no
    // temple is alive.
    _instance = this;
  }

  protected virtual void OnDestroy() {
    _instance = null;
  }

  public override void OnActivate() {
    PetShopBuilding.Instance.RTRoot.SetActive(true);
    base.OnActivate();

    ShowUI(null, null);

    PetShopBuilding.Instance.RTCamera.GetComponent<Camera>().backgroundColor = new Color(0.0f, 0.0f, 0.0f, 1f);
    Vector3 transformLocalPosition = PetShopBuilding.Instance.RTCamera.transform.localPosition;
    transformLocalPosition.x = 0.0f;
    PetShopBuilding.Instance.RTCamera.transform.localPosition = transformLocalPosition;

    // Children 0 to 2 of the shared render root are hidden and child 4 is shown; child 3 keeps
    // whatever state it already had.
    for (int index = 0; index < 3; ++index)
      PetShopBuilding.Instance.RTRoot.transform.GetChild(index).gameObject.SetActive(false);
    PetShopBuilding.Instance.RTRoot.transform.GetChild(4).gameObject.SetActive(true);

    // A gladiator with no ultimate gets the first god's ability with one charge, so
    // GetActiveGodIndex then finds index 0.
    if (PlayerProfile.Instance.ActiveCampaign.MyGladiator.UltimateAbility == AssetId.Nill) {
      PlayerProfile.Instance.ActiveCampaign.MyGladiator.UltimateAbility = AbilityPerGod[0].UniqueAssetId;
      PlayerProfile.Instance.ActiveCampaign.MyGladiator.UltimateChargesRemaining = 1;
    }

    if (PlayerProfile.Instance.ActiveCampaign.IsTempleGodUnlocked(TempleGodId.Jupiter))
      UnlockedGods.Add(TempleGodId.Jupiter);

    if (PlayerProfile.Instance.ActiveCampaign.IsTempleGodUnlocked(TempleGodId.Mars))
      UnlockedGods.Add(TempleGodId.Mars);

    if (PlayerProfile.Instance.ActiveCampaign.IsTempleGodUnlocked(TempleGodId.Juno))
      UnlockedGods.Add(TempleGodId.Juno);

    // The loop casts the slot index to TempleGodId, so god enum values must match positions in
    // AllAvailableGods and in the icon list.
    for (int i = 0; i < AllAvailableGods.Length; ++i) {
      var g = (TempleGodId) i;

      if (UnlockedGods.Contains(g))
        DisableGrayscale(i);
      else
        EnableGrayscale(i);
    }

    // PerformAction builds its navigation list from ActiveListContentRoot, so hotkeys only work
    // after this assignment has run.
    ActiveListContentRoot = AbilityListContentRoot;

    // If the equipped ultimate matches no god's ability, the selector falls back to the first
    // slot.
    int? idx = GetActiveGodIndex();
    if (idx == null)
      idx = 0;

    SelectorManager.Instance.SetSelectorTo(Selector, AbilityListContentRoot.transform.GetChild(idx.Value).gameObject, SelectorRootCanvas);
    SelectGodByIndex(idx.Value);

    // The scroll position is snapped to the target here so that Update's lerp does not animate in
    // from the previous visit's offset.
    Vector2 anchoredPosition = ActiveListContentRoot.transform.GetComponent<RectTransform>().anchoredPosition;
    anchoredPosition.x = HorizontalScrollPerGod[GetSelectedButtonIndex()];
    ActiveListContentRoot.transform.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;
  }

  /// <summary>
  /// The tooltip follows the highlighted slot at index i, but the markers follow the equipped god.
  /// Every slot's marker (child 0) and its inner child 1 are hidden first. Then only the equipped
  /// god's marker is shown, with child 1 shown too when that god is also the campaign's GodBonusId.
  /// </summary>
  void SelectGodByIndex(int i) {
    ShowTooltip(AbilityPerGod[i], AllAvailableGods[i]);

    for(int j = 0 ; j < AbilityListContentRoot.transform.childCount ; j ++) {
      AbilityListContentRoot.transform.GetChild(j).GetChild(0).gameObject.SetActive(false);
      AbilityListContentRoot.transform.GetChild(j).GetChild(0).GetChild(1).gameObject.SetActive(false);
    }

    if (GetActiveGodIndex() != null) {
      AbilityListContentRoot.transform.GetChild(GetActiveGodIndex().Value).GetChild(0).gameObject.SetActive(true);
      
      if (AllAvailableGods[GetActiveGodIndex().Value] == PlayerProfile.Instance.ActiveCampaign.GodBonusId)
        AbilityListContentRoot.transform.GetChild(GetActiveGodIndex().Value).GetChild(0).GetChild(1).gameObject.SetActive(true);
    }
  }

  public void EnableGrayscale(int index) {
    // One grayscale material per icon is created on first use and then reused. The array holds
    // three entries, so index must be 0 to 2.
    if (GrayscaleChapterMaterials[index] == null) {
      GrayscaleChapterMaterials[index] = new Material(Resources.Load<Shader>("GrayscaleShader"));
      GrayscaleChapterMaterials[index].color = new Color(1.0f, 1.0f, 1.0f, 0.8f);
    }

    var icon = AbilityListContentRoot.transform.GetChild(index).gameObject;
    icon.GetComponent<RawImage>().material = GrayscaleChapterMaterials[index];
    // The icon's current texture is copied onto the material on every call, so a reused material
    // follows texture changes.
    GrayscaleChapterMaterials[index].mainTexture = icon.GetComponent<RawImage>().texture;
  }

  public void DisableGrayscale(int index) {
    var icon = AbilityListContentRoot.transform.GetChild(index).gameObject;
    // With the material cleared, the RawImage goes back to its default material and its normal
    // colours.
    icon.GetComponent<RawImage>().material = null;
  }

  public override bool IsUnlocked() {
    return PlayerProfile.Instance.ActiveCampaign.IsTempleUnlocked();
  }

  public override void OnLeave(bool callEnterRange = true) {
    base.OnLeave(callEnterRange);

    CloseUI();
    // The shared render root is switched off only after the UI closes, undoing what OnActivate
    // switched on.
    PetShopBuilding.Instance.RTRoot.SetActive(false);
  }

  public void RefreshBrowser() {
    var slots = new List<AbilityData>();
    
    for (int i = 0 ; i < GameDataManager.Instance.PrefabDatabaseRef.Prefabs.Count ; i ++) {
      AbilityData prefabAbilityData = GameDataManager.Instance.PrefabDatabaseRef.Prefabs[i].LoadComponentFromGameObject<AbilityData>();

      // Only prefabs that carry AbilityData, are still available and belong to the Godpower group
      // become browser slots.
      if (prefabAbilityData != null && prefabAbilityData.IsNoLongerAvailableInTheGame == false &&
          prefabAbilityData.Group == AbilityGroupId.Godpower)
        slots.Add(prefabAbilityData);
    }

    while(AbilityListContentRoot.transform.childCount > 0) {
      GameObject objToDestroy = AbilityListContentRoot.transform.GetChild(0).gameObject;
      // The child is detached before Destroy because Destroy takes effect later in the frame.
      // Without this, childCount would never fall and the loop would never end.
      objToDestroy.transform.SetParent(null);
      Destroy(objToDestroy);
    }

    for (int i = 0 ; i < slots.Count ; i ++) {
      GameObject ng = Instantiate(SlotPrefab);
      
      ng.transform.SetParent(AbilityListContentRoot.transform);
      // Scale is reset because a newly parented UI object can inherit a scale from the canvas
      // hierarchy.
      ng.transform.localScale = Vector3.one;
      UIAbilityBrowserSlot cell = ng.GetComponent<UIAbilityBrowserSlot>();

      cell.SlotType = UIAbilityBrowserSlot.SlotTypeId.Godpower;
      cell.AbilityRef = slots[i];
      cell.IconRef.texture = slots[i].Icon;
      cell.IconRef.gameObject.SetActive(true);
      cell.EmptySlotIcon.SetActive(false);
      cell.DinariTextUI.SetActive(false);
      cell.SetStateForSlot();
      cell.AbilityLevelUI.SetActive(false);
    }
  }

  /// <summary>
  /// Every prayer slot is reset to empty first, then filled in order from the prayers list. The
  /// list holds at most one entry, the equipped ultimate, so only the first slot can end up filled.
  /// </summary>
  public void RefreshPrayers() {
    // Clear
    for (int i = 0; i < PrayersListContentRoot.transform.childCount; i++) {
      var button = PrayersListContentRoot.transform.GetChild(i).GetComponent<UIAbilityBrowserSlot>();
      button.IconRef.gameObject.SetActive(false);
      button.EmptySlotIcon.gameObject.SetActive(true);
      button.SlotType = UIAbilityBrowserSlot.SlotTypeId.Prayer;
      button.SetStateForSlot();
      button.AbilityLevelUI.SetActive(false);
    }

    var prayers = new List<AssetId>();

    if (PlayerProfile.Instance.ActiveCampaign.MyGladiator.UltimateAbility != AssetId.Nill)
      prayers.Add(PlayerProfile.Instance.ActiveCampaign.MyGladiator.UltimateAbility);

    for (int i = 0; i < prayers.Count; i++) {
      var abilityData = GameDataManager.Instance.PrefabDatabaseRef.GetPrefab(prayers[i]).LoadComponentFromGameObject<AbilityData>();
      // GetChild(i) needs at least as many prayer slots as prayers; with one prayer, a single
      // child is enough.
      var button = PrayersListContentRoot.transform.GetChild(i).GetComponent<UIAbilityBrowserSlot>();
      button.AbilityRef = abilityData;
      button.IconRef.texture = abilityData.Icon;
      button.IconRef.gameObject.SetActive(true);
      button.EmptySlotIcon.gameObject.SetActive(false);
      button.SetStateForSlot();
    }
  }

  /// <summary>
  /// This returns the position of the selector's current button among the ability slots, or 0 when
  /// none of them is selected.
  /// </summary>
  int GetSelectedButtonIndex() {
    for (int i = 0 ; i < AbilityListContentRoot.transform.childCount ; i ++) {
      if (SelectorManager.Instance.SelectedButtonForSelector == AbilityListContentRoot.transform.GetChild(i).gameObject)
        return i;
    }

    return 0;
  }

  /// <summary>
  /// This returns the slot whose ability is the equipped ultimate, or null when no god's ability is
  /// equipped.
  /// </summary>
  int? GetActiveGodIndex() {
    for (int i = 0; i < AbilityPerGod.Length; i++) {
      if (AbilityPerGod[i].UniqueAssetId == PlayerProfile.Instance.ActiveCampaign.MyGladiator.UltimateAbility)
        return i;
    }

    return null;
  }

  protected override void Update() {
    base.Update();

    if (UIPageRoot.activeInHierarchy) {
      Vector2 pos = AbilityListContentRoot.transform.GetComponent<RectTransform>().anchoredPosition;
      // The factor 9 × deltaTime makes this an ease-out: at 60 fps it is about 0.15, so each frame
      // covers roughly 15% of the remaining distance to the slot's scroll target.
      pos.x =Mathf.Lerp(pos.x, HorizontalScrollPerGod[GetSelectedButtonIndex()], 9.0f * Time.deltaTime);
      AbilityListContentRoot.transform.GetComponent<RectTransform>().anchoredPosition = pos;
    }
  }

  public override void PerformAction(HotkeyId id, GamepadInput controller) {
    // Input is ignored while any screen fade is running.
    if (UIScreenFader.Instance.IsPerformingAnyKindOfFade())
      return;

    var buttons = new List<GameObject>();
    
    for (int i = 0 ; i < ActiveListContentRoot.transform.childCount ; i ++)
      buttons.Add(ActiveListContentRoot.transform.GetChild(i).gameObject);

    if (id == HotkeyId.MoveLeft) {
      SelectorManager.Instance.SetSelectToPrevious(Selector, buttons.ToArray(), SelectorRootCanvas);
      SelectGodByIndex(GetSelectedButtonIndex());
    } else if (id == HotkeyId.MoveRight) {
      SelectorManager.Instance.SetSelectToNext(Selector, buttons.ToArray(), SelectorRootCanvas);
      SelectGodByIndex(GetSelectedButtonIndex());
    } else if (id == HotkeyId.FourthActionButton) {
      AudioManager.Instance.PlaySfx(SoundFxId.UISelectorAccept);
      TutorialManager.Instance.ShowFullscreenTutorial(TutorialId.LearnAboutCombatTemple);
    } else if (id == HotkeyId.ThirdActionButton) {
      // Favouriting only works on an unlocked god whose ability is already equipped; otherwise the
      // error sound plays, or nothing happens for a locked god.
      int index = GetSelectedButtonIndex();

      if (UnlockedGods.Contains((TempleGodId) index) == false)
        return;

      if (PlayerProfile.Instance.ActiveCampaign.MyGladiator.UltimateAbility == AbilityPerGod[index].UniqueAssetId) {
        // Set as favorite

        if ((int) PlayerProfile.Instance.ActiveCampaign.GodBonusId != index) {
          // Changing the favourite costs the amount Helper.Percent gives for 5 of the current
          // Dinari. Picking the god that is already the favourite costs nothing but still plays
          // the accept sound.
          PlayerProfile.Instance.ActiveCampaign.Dinari -= Helper.Percent(PlayerProfile.Instance.ActiveCampaign.Dinari, 5);
          PlayerProfile.Instance.ActiveCampaign.GodBonusId = (TempleGodId)index;
          SelectGodByIndex(GetSelectedButtonIndex());
        }

        if (Instance.AcceptPurchaseSfx != null)
          AudioManager.Instance.PlaySfx(Instance.AcceptPurchaseSfx);
      } else {
        AudioManager.Instance.PlaySfx(SoundFxId.UIError);
      }
    } else if (id == HotkeyId.MainActionButton) {
      // Select
      int index = GetSelectedButtonIndex();

      if (UnlockedGods.Contains((TempleGodId)index) == false)
        return;

      // Equipping a different god clears the favourite bonus and resets charges to one.
      // Re-selecting the equipped god changes nothing and only plays the accept sound.
      if (PlayerProfile.Instance.ActiveCampaign.MyGladiator.UltimateAbility != AbilityPerGod[index].UniqueAssetId) {
        PlayerProfile.Instance.ActiveCampaign.GodBonusId = TempleGodId.None;
        PlayerProfile.Instance.ActiveCampaign.MyGladiator.UltimateAbility = AbilityPerGod[index].UniqueAssetId;
        PlayerProfile.Instance.ActiveCampaign.MyGladiator.UltimateChargesRemaining = 1;
        SelectGodByIndex(GetSelectedButtonIndex());
      }

      if (Instance.AcceptPurchaseSfx != null)
        AudioManager.Instance.PlaySfx(Instance.AcceptPurchaseSfx);
    } else if (id == HotkeyId.Menu || (controller != null && id == HotkeyId.SecondaryActionButton)) {
      // Secondary action closes the screen only when a controller is passed in; Menu always closes
      // it.
      VillageActionsManager.Instance.BuildingInShopingRange.OnLeave();
    }
  }

  public void ShowTooltip(AbilityData slot, TempleGodId godId) {
    TooltipTitle.transform.parent.gameObject.SetActive(true);
    TooltipTitle.gameObject.SetActive(true);
    TooltipText.gameObject.SetActive(true);
    TooltipWarningText.SetActive(false);
    // The title is the enum name of the god.
    TooltipTitle.GetComponent<TextMeshProUGUI>().text = godId.ToString();

    BaseScriptData[] allScripts = slot.GetComponents<BaseScriptData>();

    if (PlayerProfile.Instance.ActiveCampaign.IsTempleGodUnlocked(godId)) {
      TooltipText.GetComponent<TextMeshProUGUI>().text = slot.BasicDescription;
      TooltipText.GetComponent<TextMeshProUGUI>().text += "\n";

      for (int i = 0; i < allScripts.Length; i++)
        TooltipText.GetComponent<TextMeshProUGUI>().text += allScripts[i].GetTooltipDescription();

      bool gamepad = false;

      if (GenericGamepadInput.IsGamePadConnectedOnPC())
        gamepad = true;

      // By default the prompt shows the keyboard text for the fifth action. With a gamepad
      // connected on PC, a TextMeshPro sprite tag for the mapped button is used instead.
      string buttonText = GameSettings.Instance.GetActionKeyText(HotkeyId.FifthActionButton);

      if (gamepad)
        buttonText = string.Format("<sprite={0}>", GetButtonImageForHotkey(GameSettings.Instance.GetGamepadButtonForHotkey(HotkeyId.FifthActionButton)));

      TooltipText.GetComponent<TextMeshProUGUI>().text += string.Format("\n\nPress {0} to use", ColorCodeOrange(buttonText));
    } else {
      TooltipText.GetComponent<TextMeshProUGUI>().text = GetLockedQuestionMark();
      TooltipText.GetComponent<TextMeshProUGUI>().text += "\n\n";
      // For a locked god, the warning is built from the name of the required match. The name is
      // treated as a region prefix followed by a number.
      PlayerProfile.MatchId requiredMatch = PlayerProfile.Instance.ActiveCampaign.GetMatchRequiredForGodUnlock(godId);
      string tooltipText = requiredMatch.ToString();
      TooltipWarningText.SetActive(true);
      TooltipWarningText.GetComponent<TMPro.TextMeshProUGUI>().text = "Complete ";

      // Greek match
      if (requiredMatch.ToString().StartsWith("Greek")) {
        // For example, GreekMatch3 becomes "3" after the prefix is removed, is parsed as 3, and is
        // shown as "greek battle" plus GetRomanNumber(3). int.Parse throws if anything other than
        // digits follows the prefix.
        tooltipText = tooltipText.Remove(0, "GreekMatch".Length);
        int id =  int.Parse(tooltipText);
        TooltipWarningText.GetComponent<TMPro.TextMeshProUGUI>().text += "greek battle " + GetRomanNumber(id);
      } else if (requiredMatch.ToString().StartsWith("Afrikan")) {
        // Afrikan match
        tooltipText = tooltipText.Remove(0, "AfrikanMatch".Length);
        int id =  int.Parse(tooltipText);
        TooltipWarningText.GetComponent<TMPro.TextMeshProUGUI>().text += "afrikan battle " + GetRomanNumber(id);
      } else if (requiredMatch.ToString().StartsWith("Roman")) {
        // Roman match
        tooltipText = tooltipText.Remove(0, "RomanMatch".Length);
        int id = int.Parse(tooltipText);
        TooltipWarningText.GetComponent<TMPro.TextMeshProUGUI>().text += "roman battle " + GetRomanNumber(id);
      }

      // A match name with none of the three prefixes leaves the warning as "Complete  to unlock".
      TooltipWarningText.GetComponent<TMPro.TextMeshProUGUI>().text += " to unlock";
    }
  }

  /// <summary>
  /// Gods found unlocked in OnActivate are added here; the list is only checked with Contains, when
  /// greying icons and before equip or favourite actions.
  /// </summary>
  List<TempleGodId> UnlockedGods = new();

  Material[] GrayscaleChapterMaterials = new Material[3];

  static TempleBuilding _instance;
  public static TempleBuilding Instance {
    get { return _instance; }
  }

  public GameObject SlotPrefab;
  public GameObject AbilityListContentRoot;
  public GameObject PrayersListContentRoot;
  /// <summary>
  /// Navigation source for PerformAction; it is only assigned in OnActivate, always to
  /// AbilityListContentRoot.
  /// </summary>
  private GameObject ActiveListContentRoot;
  public System.Action<AbilityData> OnSelectedAbilityAction;

  public GameObject ActiveGodFire;
  public AbilityData[] AbilityPerGod;
  public TempleGodId[] AllAvailableGods;
  /// <summary>
  /// Target x positions for the list's anchoredPosition, one per slot index, read by both
  /// OnActivate and Update.
  /// </summary>
  public float[] HorizontalScrollPerGod;

  public GameObject FireAnimation;
}
