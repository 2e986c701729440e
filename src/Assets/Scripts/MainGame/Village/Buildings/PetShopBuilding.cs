using System.Linq;
using UnityEngine;

public class PetShopBuilding : VillageBuilding
{
    private static PetShopBuilding _instance;

    public GladiatorTemplateData[] Animals;
    public GameObject[] SelectionList;
    public float[] HorizontalScrollPerGod;
    public GameObject AnimalScroller;
    int SelectedAnimalIndex = 0;

    public GameObject RTRoot;
    public GameObject RTCamera;

    public string[] FoodNames;
    public string[] FoodDescriptions;
    public PetFoodBonusId[] FoodBonusPerItem;
    public int[] CostPerFood;
    bool IsFoodSelected = true;
    public AudioClip PetEatSfx;

    public static PetShopBuilding Instance {
        get => _instance;
    }

    protected override void Awake() {
        
        base.Awake();
        _instance = this;
    }

    protected virtual void OnDestroy() {
        _instance = null;
    }

    public override bool IsUnlocked()
    {
        return PlayerProfile.Instance.ActiveCampaign.IsWildAnimalsUnlocked();
    }

    public override void OnActivate() {
        // The render-texture camera gets a fully transparent background, so only the animals it
        // renders show over the shop UI.
        Instance.RTCamera.GetComponent<Camera>().backgroundColor = new Color(0,0,0,0);
        var newP = RTCamera.transform.localPosition;
        // This snaps the camera straight to the scroll offset of the animal that is still selected
        // from the last visit, instead of letting Update glide it there. HorizontalScrollPerGod is
        // indexed by SelectedAnimalIndex, so it needs at least as many entries as Animals.
        newP.x = this.HorizontalScrollPerGod[SelectedAnimalIndex];
        RTCamera.transform.localPosition = newP;
        // Children 0 to 2 of RTRoot are switched on and child 4 is switched off, and child 3 is
        // left as it is. RTRoot therefore needs at least five children.
        for (int i = 0; i < 3; i++)
        {
            Instance.RTRoot.transform.GetChild(i).gameObject.SetActive(true);
        }
        Instance.RTRoot.transform.GetChild(4).gameObject.SetActive(false);
        RTRoot.SetActive(true);
        base.OnActivate();
        ShowUI(null, null);
        // Every visit starts on the animal row, whatever IsFoodSelected was before. The selector
        // is placed on the scroller's parent rather than on one animal.
        IsFoodSelected = false;
        SelectorManager.Instance.SetSelectorTo(Selector, AnimalScroller.transform.parent.gameObject, SelectorRootCanvas, false);
        ShowTooltip(Animals[SelectedAnimalIndex]);
    }

    public override void PerformAction(HotkeyId id, GamepadInput controller)
    {
        // Input is dropped while a screen fade runs, so no purchase or mode switch can happen
        // mid-transition.
        if(UIScreenFader.Instance.IsPerformingAnyKindOfFade())
            return;
            
        // Food mode. The selector index in SelectionList also indexes FoodNames, FoodDescriptions,
        // FoodBonusPerItem and CostPerFood, so these arrays must line up with SelectionList.
        if(IsFoodSelected) {
            if(id == HotkeyId.MoveLeft) {
                SelectorManager.Instance.SetSelectToPrevious(Selector, SelectionList, SelectorRootCanvas, false, playAudio: true);
                ShowTooltip(SelectorManager.Instance.GetSelectorIndex(SelectionList));
            } else if(id == HotkeyId.MoveRight) {
                SelectorManager.Instance.SetSelectToNext(Selector, SelectionList, SelectorRootCanvas, false, playAudio: true);
                ShowTooltip(SelectorManager.Instance.GetSelectorIndex(SelectionList));
            }
            if(id == HotkeyId.MoveUp) {
                IsFoodSelected = false;
                SelectorManager.Instance.SetSelectorTo(Selector, AnimalScroller.transform.parent.gameObject, SelectorRootCanvas, false);
                ShowTooltip(Animals[SelectedAnimalIndex]);
            } else if(id == HotkeyId.MoveDown) {
                
            } else if(id == HotkeyId.MainActionButton) {
                // A food is bought only if the coins cover its cost and its bonus is not already
                // in PetBonuses, so each bonus is charged at most once. The eat sound still plays
                // whenever the coins suffice, even when nothing was bought.
                if(PlayerProfile.Instance.ActiveCampaign.Dinari >= CostPerFood[SelectorManager.Instance.GetSelectorIndex(SelectionList)]) {
                    if(!PlayerProfile.Instance.ActiveCampaign.PetBonuses.Contains(FoodBonusPerItem[SelectorManager.Instance.GetSelectorIndex(SelectionList)]))
                    {
                        PlayerProfile.Instance.ActiveCampaign.Dinari -= CostPerFood[SelectorManager.Instance.GetSelectorIndex(SelectionList)];
                        PlayerProfile.Instance.ActiveCampaign.PetBonuses.Add(FoodBonusPerItem[SelectorManager.Instance.GetSelectorIndex(SelectionList)]);
                        ShowTooltip(SelectorManager.Instance.GetSelectorIndex(SelectionList));
                    }
                    AudioManager.Instance.PlaySfx(PetEatSfx);
                } else {
                    AudioManager.Instance.PlaySfx(SoundFxId.UIError);
                }
            }
        } else {
            // Animal mode. The index is clamped, not wrapped. For example, with three animals at
            // index 2, MoveRight raises it to 3 and the clamp sets it back to 2.
            if(id == HotkeyId.MoveLeft) {
                SelectedAnimalIndex--;
                if(SelectedAnimalIndex < 0)
                    SelectedAnimalIndex = 0;
                ShowTooltip(Animals[SelectedAnimalIndex]);
            } else if(id == HotkeyId.MoveRight) {
                SelectedAnimalIndex++;
                if(SelectedAnimalIndex >= this.Animals.Length)
                    SelectedAnimalIndex = this.Animals.Length - 1;
                ShowTooltip(Animals[SelectedAnimalIndex]);
            }

            if(id == HotkeyId.MoveUp) {
                
            } else if(id == HotkeyId.MoveDown) {
                // Moving down always enters the food row at its first item, and the tooltip shows
                // food 0 to match.
                SelectorManager.Instance.SetSelectorTo(Selector, SelectionList[0], SelectorRootCanvas, false);
                IsFoodSelected = true;
                ShowTooltip(0);
            } else if(id == HotkeyId.MainActionButton) {
                // Pressing the action on the pet that is already active dismisses it: Pet is
                // cleared and the village pet object is hidden.
                if(Animals[SelectedAnimalIndex].name == PlayerProfile.Instance.ActiveCampaign.Pet) {
                    PlayerProfile.Instance.ActiveCampaign.Pet = null;
                    VillageActionsManager.Instance.MyPet.gameObject.SetActive(false);
                    ShowTooltip(Animals[SelectedAnimalIndex]);
                } else if(PlayerProfile.Instance.ActiveCampaign.Dinari >= Animals[SelectedAnimalIndex].Price || PlayerProfile.Instance.ActiveCampaign.UnlockedPets.Contains(Animals[SelectedAnimalIndex].name)) {
                    if(!PlayerProfile.Instance.ActiveCampaign.UnlockedPets.Contains(Animals[SelectedAnimalIndex].name)) {
                        PlayerProfile.Instance.ActiveCampaign.UnlockedPets.Add(Animals[SelectedAnimalIndex].name);
                        PlayerProfile.Instance.ActiveCampaign.Dinari -= Animals[SelectedAnimalIndex].Price;
                    }
                    PlayerProfile.Instance.ActiveCampaign.Pet = Animals[SelectedAnimalIndex].name;
                    // The pet is moved to the gladiator's position before it appears, so it shows
                    // up beside the player.
                    VillageActionsManager.Instance.MyPet.transform.position = VillageActionsManager.Instance.MyGladiator.transform.position;
                    // The template is loaded from Resources by the pet's name. This relies on the
                    // asset in Gladiators/Animals having the same name as the entry in Animals.
                    var petT = Resources.Load<GladiatorTemplateData>("Gladiators/Animals/" + PlayerProfile.Instance.ActiveCampaign.Pet);

                    // The new texture is applied only when the pet object is already active. When
                    // the object is only now switched on, this method does not set its texture.
                    if(!VillageActionsManager.Instance.MyPet.gameObject.activeInHierarchy) {
                        VillageActionsManager.Instance.MyPet.gameObject.SetActive(true);
                    } else {
                        VillageActionsManager.Instance.MyPet.GetComponent<AvatarClothesSystem>().ApplyNewPremadeTexture(petT.GeneratedTexture);
                    }

                    ShowTooltip(Animals[SelectedAnimalIndex]);
                    AudioManager.Instance.PlaySfx(AcceptPurchaseSfx);
                    
                } else {
                    AudioManager.Instance.PlaySfx(SoundFxId.UIError);
                }
            }
        }
        // tutorial
        if(id == HotkeyId.FourthActionButton) {
            AudioManager.Instance.PlaySfx(SoundFxId.UISelectorAccept);
            TutorialManager.Instance.ShowFullscreenTutorial(TutorialId.LearnAboutWildAnimals, false);
        } else if(id == HotkeyId.Menu || controller != null && id == HotkeyId.SecondaryActionButton) {
            OnLeave();
        }
    }

    protected override void Update()
    {
        base.Update();

        // The camera moves only while the shop page is open. Each frame it covers a share of 9 ×
        // deltaTime of the remaining distance. At 60 fps that is 0.15, so it eases toward the
        // selected animal's offset.
        if(UIPageRoot.activeInHierarchy)
        {
            var newP = RTCamera.transform.localPosition;
            newP.x = Mathf.Lerp(newP.x, HorizontalScrollPerGod[SelectedAnimalIndex], 1f * 9 * Time.deltaTime);
            RTCamera.transform.localPosition = newP;
        }
    }

    public override void OnLeave(bool callEnterRange = true) {
        base.OnLeave(callEnterRange);
        CloseUI();
        // RTRoot is switched off after the UI closes, so the animal render rig only runs while the
        // shop is open.
        RTRoot.SetActive(false);
    }
    /// <summary>
    /// The food tooltip is built from the parallel arrays at foodIndex: name, description, cost, a
    /// note on when the bonus applies, and "Active" if the bonus is already in PetBonuses.
    /// </summary>
    public void ShowTooltip(int foodIndex) {
        TooltipTitle.transform.parent.gameObject.SetActive(true);
        TooltipTitle.gameObject.SetActive(true);
        TooltipText.gameObject.SetActive(true);
        TooltipWarningText.SetActive(false);
        TooltipTitle.GetComponent<TMPro.TextMeshProUGUI>().text = FoodNames[foodIndex];
        TooltipText.GetComponent<TMPro.TextMeshProUGUI>().text = FoodDescriptions[foodIndex];
        TooltipText.GetComponent<TMPro.TextMeshProUGUI>().text += "\n\n" + "Coins" + "\n" + ColorCodeOrange(VillageBuilding.GetLargeNumberSize(CostPerFood[foodIndex].ToString()));


        TooltipText.GetComponent<TMPro.TextMeshProUGUI>().text += "\n\n" + "Activates when you enter the arena and lasts until you exit";
        if(PlayerProfile.Instance.ActiveCampaign.PetBonuses.Contains(FoodBonusPerItem[foodIndex]) == true) {
            TooltipText.GetComponent<TMPro.TextMeshProUGUI>().text += ColorCodeOrange("\n\nActive");
        }
    }
    /// <summary>
    /// The animal tooltip shows damage as "min-max" from the template's starting attributes. Owned
    /// animals show "Purchased", plus "Active" for the current pet. Unowned animals show their
    /// price, and a warning if the coins fall short.
    /// </summary>
    public void ShowTooltip(GladiatorTemplateData slot) {
        TooltipTitle.transform.parent.gameObject.SetActive(true);
        TooltipTitle.gameObject.SetActive(true);
        TooltipText.gameObject.SetActive(true);
        TooltipWarningText.SetActive(false);
        TooltipTitle.GetComponent<TMPro.TextMeshProUGUI>().text = slot.DisplayName;
        TooltipText.GetComponent<TMPro.TextMeshProUGUI>().text = slot.Description;
        TooltipText.GetComponent<TMPro.TextMeshProUGUI>().text += "\n\n" + "Damage" + "\n" + ColorCodeOrange(VillageBuilding.GetLargeNumberSize(slot.StartingAttributes.MinDamage.ToString() + "-" + slot.StartingAttributes.MaxDamage.ToString()));
        if(PlayerProfile.Instance.ActiveCampaign.UnlockedPets.Contains(slot.name) == true) {
            TooltipText.GetComponent<TMPro.TextMeshProUGUI>().text += "\n\n" + ("Purchased");
            if(PlayerProfile.Instance.ActiveCampaign.Pet == slot.name) {
                TooltipText.GetComponent<TMPro.TextMeshProUGUI>().text += ColorCodeOrange("\n\nActive");
            }
        } else {
            TooltipText.GetComponent<TMPro.TextMeshProUGUI>().text += "\n\n" + "Coins" + "\n" + ColorCodeOrange(VillageBuilding.GetLargeNumberSize(slot.Price.ToString()));
            if(PlayerProfile.Instance.ActiveCampaign.Dinari < slot.Price) {
                TooltipWarningText.gameObject.SetActive(true);
                TooltipWarningText.GetComponent<TMPro.TextMeshProUGUI>().text = "Not enough coins to purchase";
            }
        }
    }
}
