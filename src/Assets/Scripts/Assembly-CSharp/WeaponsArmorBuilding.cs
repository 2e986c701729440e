/*
 * Runs the village shop screen where the player browses, buys and equips weapons, shields or nets,
 * and armor, and picks which sub-parts of the worn armor are shown. The screen has a category view
 * with three entries and a list view that shows one of four grids: weapons, shields, armor or
 * armor parts. Coroutines switch between views behind UIScreenFader fades and then place the
 * SelectorManager selector on the first slot. PerformAction routes each hotkey by whichever root
 * is active, checked in this order: categories, armor parts, armor, weapons, shields. Purchases
 * read and write PlayerProfile.Instance.ActiveCampaign (PurchasedEquipment, Dinari, MyGladiator),
 * then refresh the village gladiator and rebuild the tooltip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps one live instance reachable through Instance and shares view state between the coroutines
/// and PerformAction: ActiveChildrenRoot, Selector, SelectorRootCanvas, CurrentPageIndex and
/// ArmorSlotToUseSubskins are each rewritten when the view changes.
/// </summary>
public class WeaponsArmorBuilding : VillageBuilding
{
	/// <summary>
	/// Returns the instance whose Awake ran most recently, or null once OnDestroy has cleared it.
	/// </summary>
	public static WeaponsArmorBuilding Instance
	{
		get
		{
			return WeaponsArmorBuilding._instance;
		}
	}

	/// <summary>
	/// Runs the base setup before registering the singleton. It then builds the gladiator render
	/// material from the profile's last known dynamic texture, so PlayerProfile.Instance must
	/// already exist when this component awakes.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		WeaponsArmorBuilding._instance = this;
		this.GladiatorRT.GetComponent<AvatarClothesSystem>().CreateMaterial_FromPremadeTexture(PlayerProfile.Instance.LastKnownGladiatorDynamicTexture);
	}

	/// <summary>
	/// Clears the static reference so Instance yields null after this component is destroyed.
	/// </summary>
	protected virtual void OnDestroy()
	{
		WeaponsArmorBuilding._instance = null;
	}

	/// <summary>
	/// The building's availability follows the active campaign's armor flag directly, with no extra
	/// state kept here.
	/// </summary>
	public override bool IsUnlocked()
	{
		return PlayerProfile.Instance.ActiveCampaign.IsArmorAtBlacksmithUnlocked();
	}

	/// <summary>
	/// Moves the first child of the shields root sideways and scales its items. x = BaseCarouselX -
	/// ActiveItemIndex * DistanceToPushPerItemChange, so with base 0, index 2 and distance 150 the
	/// row sits at x = -300. Every item gets UnfocusedScale, then the item at ActiveItemIndex gets
	/// FocusedScale. ActiveItemIndex must be below the child count or GetChild throws.
	/// </summary>
	[ContextMenu("Test Carousel")]
	private void UpdateMovementOfCarousel()
	{
		GameObject gameObject = this.AllAvailableShieldsAndNetsUIRoot.transform.GetChild(0).gameObject;
		float x = this.BaseCarouselX - (float)this.ActiveItemIndex * this.DistanceToPushPerItemChange;
		Vector2 anchoredPosition = gameObject.transform.GetComponent<RectTransform>().anchoredPosition;
		anchoredPosition.x = x;
		gameObject.transform.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;
		for (int i = 0; i < gameObject.transform.childCount; i++)
		{
			gameObject.transform.GetChild(i).localScale = new Vector3(this.UnfocusedScale, this.UnfocusedScale, 1f);
		}
		gameObject.transform.GetChild(this.ActiveItemIndex).localScale = new Vector3(this.FocusedScale, this.FocusedScale, 1f);
	}

	/// <summary>
	/// Returns false at the first weapon slot that is active in the hierarchy and whose item id is
	/// not in PurchasedEquipment, and true otherwise, including when no slot is active.
	/// activeInHierarchy also needs the weapons root to be shown, so the answer depends on the grid
	/// being visible when this is called. Every child of the grid must carry
	/// UISelectWeaponArmorToEquipSlot.
	/// </summary>
	public bool DoesOwnAllWeapons()
	{
		GameObject gameObject = this.AllAvailableWeaponsUIRoot.transform.GetChild(0).gameObject;
		List<UISelectWeaponArmorToEquipSlot> list = new List<UISelectWeaponArmorToEquipSlot>();
		for (int i = 0; i < gameObject.transform.childCount; i++)
		{
			list.Add(gameObject.transform.GetChild(i).GetComponent<UISelectWeaponArmorToEquipSlot>());
		}
		for (int j = 0; j < list.Count; j++)
		{
			if (list[j].gameObject.activeInHierarchy && !PlayerProfile.Instance.ActiveCampaign.PurchasedEquipment.Contains(list[j].ItemRef.UniqueAssetId))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Applies the same ownership check to the shield and net grid: only visible slots count, and
	/// the first one not purchased gives false.
	/// </summary>
	public bool DoesOwnAllShields()
	{
		GameObject gameObject = this.AllAvailableShieldsAndNetsUIRoot.transform.GetChild(0).gameObject;
		List<UISelectWeaponArmorToEquipSlot> list = new List<UISelectWeaponArmorToEquipSlot>();
		for (int i = 0; i < gameObject.transform.childCount; i++)
		{
			list.Add(gameObject.transform.GetChild(i).GetComponent<UISelectWeaponArmorToEquipSlot>());
		}
		for (int j = 0; j < list.Count; j++)
		{
			if (list[j].gameObject.activeInHierarchy && !PlayerProfile.Instance.ActiveCampaign.PurchasedEquipment.Contains(list[j].ItemRef.UniqueAssetId))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Applies the same ownership check to the armor grid, reading each UIHeroArmorSlot's Skin id
	/// instead of an item reference.
	/// </summary>
	public bool DoesOwnAllArmor()
	{
		GameObject gameObject = this.AllAvailableArmorUIRoot.transform.GetChild(0).gameObject;
		List<UIHeroArmorSlot> list = new List<UIHeroArmorSlot>();
		for (int i = 0; i < gameObject.transform.childCount; i++)
		{
			list.Add(gameObject.transform.GetChild(i).GetComponent<UIHeroArmorSlot>());
		}
		for (int j = 0; j < list.Count; j++)
		{
			if (list[j].gameObject.activeInHierarchy && !PlayerProfile.Instance.ActiveCampaign.PurchasedEquipment.Contains(list[j].Skin.UniqueAssetId))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Takes the fader snapshots of both roots only while the caches are empty, so the state
	/// captured on the first activation is reused for every later fade. The roots are toggled only
	/// after that snapshot. Because the list root is switched off before ActivateCategories starts,
	/// the coroutine takes its no-fade branch here.
	/// </summary>
	public override void OnActivate()
	{
		if (this.cachedCategories.Count == 0)
		{
			SingletonMonoBehaviour<UIScreenFader>.Instance.GetStateOfObjectsNow(this.RootUI_Categories, this.cachedCategories);
		}
		if (this.cachedWeaponArmorUI.Count == 0)
		{
			SingletonMonoBehaviour<UIScreenFader>.Instance.GetStateOfObjectsNow(this.RootUI_WeaponsArmorShields, this.cachedWeaponArmorUI);
		}
		this.ClothesRT.SetActive(true);
		this.RootUI_Categories.SetActive(true);
		this.RootUI_WeaponsArmorShields.SetActive(false);
		base.OnActivate();
		// Shows the categories root through the base class using the cached snapshot. The
		// coroutine then swaps the selector and resets the highlighted category.
		base.ShowUI(this.cachedCategories, this.RootUI_Categories);
		base.StartCoroutine(this.ActivateCategories());
	}

	/// <summary>
	/// Each of these three wrappers passes its own grid and its own page cap to SetGenericPage.
	/// </summary>
	private void SetArmorPage(int index)
	{
		this.SetGenericPage(this.AllAvailableArmorUIRoot, index, this.MaxArmorPages);
	}

	private void SetWeapons(int index)
	{
		this.SetGenericPage(this.AllAvailableWeaponsUIRoot, index, this.MaxWeaponPages);
	}

	private void SetShields(int index)
	{
		this.SetGenericPage(this.AllAvailableShieldsAndNetsUIRoot, index, this.MaxShieldPages);
	}

	/// <summary>
	/// Clamps the requested page to the inclusive range 0..maxPageIndex, stores it in
	/// CurrentPageIndex and scrolls the grid container (the root's first child) by whole rows. With
	/// a cellSize.y of 200, a spacing.y of 20 and page 2, anchoredPosition.y becomes 440. A request
	/// of -1 clamps to 0. CurrentPageIndex is shared by all grids, so every path that enters a grid
	/// resets the page first.
	/// </summary>
	private void SetGenericPage(GameObject rootPage, int index, int maxPageIndex)
	{
		this.CurrentPageIndex = index;
		this.CurrentPageIndex = Mathf.Clamp(this.CurrentPageIndex, 0, maxPageIndex);
		RectTransform component = rootPage.transform.GetChild(0).GetComponent<RectTransform>();
		Vector2 anchoredPosition = component.anchoredPosition;
		// Both the cell height and the spacing come from the container's GridLayoutGroup, so one
		// page step equals one row.
		anchoredPosition.y = (float)this.CurrentPageIndex * (component.GetComponent<GridLayoutGroup>().cellSize.y + component.GetComponent<GridLayoutGroup>().spacing.y);
		component.anchoredPosition = anchoredPosition;
	}

	/// <summary>
	/// Returns to the category view. When the list view is showing, the coroutine fades it out to
	/// big, swaps the roots and fades the categories in from small, yielding one frame at a time
	/// until each fade ends. Otherwise it only closes the tooltip and shows the categories. In both
	/// cases it finishes by highlighting the first category and placing the selector on it.
	/// </summary>
	private IEnumerator ActivateCategories()
	{
		// The category view has its own selector and canvas, and PerformAction uses whichever pair
		// was set last. The selector is hidden before the fades begin.
		this.Selector = this.SelectorForCategories;
		this.SelectorRootCanvas = this.SelectorContentRootForCategories;
		this.Selector.SetActive(false);
		if (this.RootUI_WeaponsArmorShields.activeSelf)
		{
			SingletonMonoBehaviour<UIScreenFader>.Instance.PrepareToFadeFromNormalToBig(this.RootUI_WeaponsArmorShields, this.cachedWeaponArmorUI);
			SingletonMonoBehaviour<UIScreenFader>.Instance.FadeFromNormalToBig();
			while (SingletonMonoBehaviour<UIScreenFader>.Instance.IsFadingFromNormalToBig)
			{
				yield return null;
			}
			this.RootUI_WeaponsArmorShields.SetActive(false);
			this.RootUI_Categories.SetActive(true);
			base.CloseTooltip();
			SingletonMonoBehaviour<UIScreenFader>.Instance.PrepareToFadeFromNormalToSmallOrSmallToNormal(this.RootUI_Categories, this.cachedCategories);
			SingletonMonoBehaviour<UIScreenFader>.Instance.FadeFromSmallToNormal();
			while (SingletonMonoBehaviour<UIScreenFader>.Instance.IsFadingFromSmallToNormal)
			{
				yield return null;
			}
		}
		else
		{
			this.CloseTooltip();
			this.RootUI_Categories.SetActive(true);
		}
		// The highlight always returns to entry 0 (armor), whatever category was chosen before.
		this.SetChapterSelectorTo(0);
		// Navigation in the category view walks the entries under the first child of
		// SelectWhatToShowUIRoot.
		this.ActiveChildrenRoot = this.SelectWhatToShowUIRoot.transform.GetChild(0).gameObject;
		SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(this.Selector, this.ActiveChildrenRoot.transform.GetChild(0).gameObject, this.SelectorRootCanvas, false);
		yield break;
	}

	/// <summary>
	/// Enables the first child of the slot at the given index and disables it on every other slot
	/// under the root's first child. An index outside the range turns all of them off.
	/// </summary>
	private void ShowSlotIndex(int index, GameObject uiRootContents)
	{
		Transform transform = uiRootContents.transform.GetChild(0).transform;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.transform.GetChild(i).GetChild(0);
			if (index == i)
			{
				child.gameObject.SetActive(true);
			}
			else
			{
				child.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Hides the clothes render target before the base leave logic runs, and then closes the UI.
	/// </summary>
	public override void OnLeave(bool callEnterRange = true)
	{
		this.ClothesRT.SetActive(false);
		base.OnLeave(callEnterRange);
		base.CloseUI();
	}

	/// <summary>
	/// Drops every input while any fade is running, so a view change always finishes before another
	/// one can start or the selector can move. The handling branch is chosen by which root is
	/// active, in the fixed order categories, armor parts, armor, weapons, shields.
	/// </summary>
	public override void PerformAction(HotkeyId id, GamepadInput controller)
	{
		if (SingletonMonoBehaviour<UIScreenFader>.Instance.IsPerformingAnyKindOfFade())
		{
			return;
		}
		// Lists the current container's children in sibling order for the selector's previous and
		// next steps. In the armor-parts view these indexes match SubskinsViewing, because
		// ActivateSubskinArmor fills the slots from child 0 upward.
		List<GameObject> list = new List<GameObject>();
		for (int i = 0; i < this.ActiveChildrenRoot.transform.childCount; i++)
		{
			list.Add(this.ActiveChildrenRoot.transform.GetChild(i).gameObject);
		}
		// In the category view, left and right move the highlight within 0..2, and
		// SetChapterSelectorTo clamps the ends.
		if (this.RootUI_Categories.activeInHierarchy)
		{
			if (id == HotkeyId.MoveLeft)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorMove);
				this.SetChapterSelectorTo(this.CurrentChapterSelectorIndex - 1);
				return;
			}
			if (id == HotkeyId.MoveRight)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorMove);
				this.SetChapterSelectorTo(this.CurrentChapterSelectorIndex + 1);
				return;
			}
			if (id == HotkeyId.MainActionButton)
			{
				// Category 0 opens armor (argument 2), category 1 opens shields (argument 1) and
				// category 2 opens weapons (argument 0). Each first resets its grid to page 0,
				// because CurrentPageIndex is shared.
				if (this.CurrentChapterSelectorIndex == 0)
				{
					this.SetArmorPage(0);
					base.StartCoroutine(this.ActivateWeaponsAndArmor(2));
				}
				else if (this.CurrentChapterSelectorIndex == 1)
				{
					this.SetShields(0);
					base.StartCoroutine(this.ActivateWeaponsAndArmor(1));
				}
				else if (this.CurrentChapterSelectorIndex == 2)
				{
					this.SetWeapons(0);
					base.StartCoroutine(this.ActivateWeaponsAndArmor(0));
				}
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
				return;
			}
			// Opens the armor-parts view for the armor currently worn. It looks for the armor slot
			// whose Skin id equals ArmorWearing, and ActivateSubskinArmor depends on that match,
			// since it reads ArmorSlotToUseSubskins.Skin at once.
			if (id == HotkeyId.ThirdActionButton)
			{
				this.ArmorSlotToUseSubskins = null;
				GameObject gameObject = this.AllAvailableArmorUIRoot.transform.GetChild(0).gameObject;
				for (int j = 0; j < gameObject.transform.childCount; j++)
				{
					if (gameObject.transform.GetChild(j).GetComponent<UIHeroArmorSlot>().Skin.UniqueAssetId == PlayerProfile.Instance.ActiveCampaign.MyGladiator.ArmorWearing)
					{
						this.ArmorSlotToUseSubskins = gameObject.transform.GetChild(j).GetComponent<UIHeroArmorSlot>();
						break;
					}
				}
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
				base.StartCoroutine(this.ActivateSubskinArmor());
				return;
			}
			if (id == HotkeyId.FourthActionButton)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
				SingletonMonoBehaviour<TutorialManager>.Instance.ShowFullscreenTutorial(TutorialId.LearnAboutWeaponsAndArmor, false);
				return;
			}
			// Menu always leaves the building. SecondaryActionButton leaves only when a gamepad
			// controller is passed in.
			if (id == HotkeyId.Menu || (controller != null && id == HotkeyId.SecondaryActionButton))
			{
				this.OnLeave(true);
				return;
			}
		}
		else if (this.AllAvailableArmorSkinParts.activeInHierarchy)
		{
			// The armor-parts grid holds four slots per row, as the four-step up and down handlers
			// show. Pressing left while slot 4 or 8 is selected scrolls to page 0. The page cap is
			// 1 when more than eight parts are listed, otherwise 0.
			if (id == HotkeyId.MoveLeft)
			{
				for (int k = 0; k < this.ActiveChildrenRoot.transform.childCount; k++)
				{
					if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == this.ActiveChildrenRoot.transform.GetChild(k).gameObject && (k == 4 || k == 8))
					{
						int index = 0;
						if (this.SubskinsViewing.Count > 8)
						{
							index = 1;
						}
						this.SetGenericPage(this.AllAvailableArmorSkinParts, 0, index);
					}
				}
				SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(this.Selector, list.ToArray(), this.SelectorRootCanvas, false, false, true);
				return;
			}
			// Pressing right while slot 3 or 7 is selected scrolls to page 1, within the same cap
			// as moving left.
			if (id == HotkeyId.MoveRight)
			{
				for (int l = 0; l < this.ActiveChildrenRoot.transform.childCount; l++)
				{
					if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == this.ActiveChildrenRoot.transform.GetChild(l).gameObject && (l == 3 || l == 7))
					{
						int index2 = 0;
						if (this.SubskinsViewing.Count > 8)
						{
							index2 = 1;
						}
						this.SetGenericPage(this.AllAvailableArmorSkinParts, 1, index2);
					}
				}
				SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(this.Selector, list.ToArray(), this.SelectorRootCanvas, false, false, true);
				return;
			}
			// Scrolls up one page (clamped), then steps the selector back four slots, which is one
			// row. Starting from slot 6, it lands on slot 2.
			if (id == HotkeyId.MoveUp)
			{
				int num = 0;
				if (this.SubskinsViewing.Count > 8)
				{
					num = 1;
				}
				this.SetGenericPage(this.AllAvailableArmorSkinParts, this.CurrentPageIndex - 1, num);
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorMove);
				for (int m = 0; m < 4; m++)
				{
					SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(this.Selector, list.ToArray(), this.SelectorRootCanvas, false, false, false);
				}
				return;
			}
			// Scrolls down one page within the cap, then steps the selector forward four slots,
			// which is one row.
			if (id == HotkeyId.MoveDown)
			{
				int num2 = 0;
				if (this.SubskinsViewing.Count > 8)
				{
					num2 = 1;
				}
				this.SetGenericPage(this.AllAvailableArmorSkinParts, this.CurrentPageIndex + 1, num2);
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorMove);
				for (int n = 0; n < 4; n++)
				{
					SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(this.Selector, list.ToArray(), this.SelectorRootCanvas, false, false, false);
				}
				return;
			}
			// Applies the selected part to its group. The selected button's index picks both the
			// group and the part from the parallel lists. The part's position inside the group's
			// SkinParts becomes ActiveIndex: with parts [A, B, C], choosing C gives 2, and if no
			// part matches the value stays 0. The gladiator is refreshed even when no slot
			// matched.
			if (id == HotkeyId.MainActionButton)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
				for (int num3 = 0; num3 < list.Count; num3++)
				{
					if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == list[num3])
					{
						// SubskinsGroupsViewing and SubskinsViewing hold one entry per filled
						// slot, so num3 addresses both lists at the same position.
						HeroGladiatorGroupSubskin heroGladiatorGroupSubskin = this.SubskinsGroupsViewing[num3];
						HeroGladiatorSubskin heroGladiatorSubskin = this.SubskinsViewing[num3];
						int activeIndex = 0;
						for (int num4 = 0; num4 < heroGladiatorGroupSubskin.SkinParts.Length; num4++)
						{
							if (heroGladiatorGroupSubskin.SkinParts[num4] == heroGladiatorSubskin)
							{
								activeIndex = num4;
								break;
							}
						}
						// Removes every active entry with the same GroupId, whichever armor it was
						// stored for, so each group ends with exactly the one entry added below.
						for (int num5 = 0; num5 < PlayerProfile.Instance.ActiveCampaign.MyGladiator.ActiveSkins2.Count; num5++)
						{
							if (PlayerProfile.Instance.ActiveCampaign.MyGladiator.ActiveSkins2[num5].GroupId == heroGladiatorGroupSubskin.GroupId)
							{
								PlayerProfile.Instance.ActiveCampaign.MyGladiator.ActiveSkins2.RemoveAt(num5);
								// Steps the index back after RemoveAt so that the entry shifted
								// into this position is checked too.
								num5--;
							}
						}
						// The new entry records the armor being customised, the group and the
						// chosen part index. The part icons are redrawn from this data at once.
						PlayerProfile.Instance.ActiveCampaign.MyGladiator.ActiveSkins2.Add(new GladiatorDataStruct.GroupSubskins
						{
							DefaultFullArmor = this.ArmorSlotToUseSubskins.Skin.UniqueAssetId,
							GroupId = heroGladiatorGroupSubskin.GroupId,
							ActiveIndex = activeIndex
						});
						this.SetActiveSubskinIcons();
						break;
					}
				}
				SingletonMonoBehaviour<VillageActionsManager>.Instance.RefreshGladiator();
				return;
			}
			if (id == HotkeyId.FourthActionButton)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
				SingletonMonoBehaviour<TutorialManager>.Instance.ShowFullscreenTutorial(TutorialId.LearnAboutWeaponsAndArmor, false);
				return;
			}
			if (id == HotkeyId.Menu || (controller != null && id == HotkeyId.SecondaryActionButton))
			{
				this.OnLeave(true);
				return;
			}
		}
		else if (this.AllAvailableArmorUIRoot.activeInHierarchy)
		{
			// The armor grid's left and right edges use the same four-column layout as the parts
			// grid. After each move, the tooltip is rebuilt from the newly selected
			// UIHeroArmorSlot.
			bool flag = false;
			if (id == HotkeyId.MoveLeft)
			{
				for (int num6 = 0; num6 < this.ActiveChildrenRoot.transform.childCount; num6++)
				{
					if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == this.ActiveChildrenRoot.transform.GetChild(num6).gameObject && (num6 == 8 || num6 == 4))
					{
						this.SetArmorPage(0);
					}
				}
				SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(this.Selector, list.ToArray(), this.SelectorRootCanvas, false, false, true);
				HeroGladiatorWeaponArmorSkin skin = SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UIHeroArmorSlot>().Skin;
				this.ShowTooltip(skin, SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UIHeroArmorSlot>());
				return;
			}
			if (id == HotkeyId.MoveRight)
			{
				for (int num7 = 0; num7 < this.ActiveChildrenRoot.transform.childCount; num7++)
				{
					if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == this.ActiveChildrenRoot.transform.GetChild(num7).gameObject && (num7 == 3 || num7 == 7))
					{
						this.SetArmorPage(1);
					}
				}
				SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(this.Selector, list.ToArray(), this.SelectorRootCanvas, false, false, true);
				HeroGladiatorWeaponArmorSkin skin2 = SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UIHeroArmorSlot>().Skin;
				this.ShowTooltip(skin2, SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UIHeroArmorSlot>());
				return;
			}
			// Moving up steps the selector back one row of four, passing true as the last argument
			// only on the third step. It then shows the tooltip and scrolls up one page, clamped
			// to MaxArmorPages.
			if (id == HotkeyId.MoveUp)
			{
				for (int num8 = 0; num8 < 4; num8++)
				{
					flag = (num8 == 2);
					SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(this.Selector, list.ToArray(), this.SelectorRootCanvas, false, false, flag);
				}
				HeroGladiatorWeaponArmorSkin skin3 = SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UIHeroArmorSlot>().Skin;
				this.ShowTooltip(skin3, SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UIHeroArmorSlot>());
				this.SetArmorPage(this.CurrentPageIndex - 1);
				return;
			}
			// Moving down scrolls the page before it rebuilds the tooltip, the reverse of the
			// order used for moving up.
			if (id == HotkeyId.MoveDown)
			{
				for (int num9 = 0; num9 < 4; num9++)
				{
					flag = (num9 == 2);
					SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(this.Selector, list.ToArray(), this.SelectorRootCanvas, false, false, flag);
				}
				this.SetArmorPage(this.CurrentPageIndex + 1);
				HeroGladiatorWeaponArmorSkin skin4 = SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UIHeroArmorSlot>().Skin;
				this.ShowTooltip(skin4, SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UIHeroArmorSlot>());
				return;
			}
			// Remembers the pressed slot as the armor to customise. Owned armor is only equipped.
			// Armor that is not owned and is locked plays the error clip. Armor that is not owned
			// and is affordable is bought. When the player is short of Dinari, nothing changes and
			// no sound plays.
			if (id == HotkeyId.MainActionButton)
			{
				UIHeroArmorSlot component = SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UIHeroArmorSlot>();
				HeroGladiatorWeaponArmorSkin skin5 = component.Skin;
				this.ArmorSlotToUseSubskins = component;
				if (PlayerProfile.Instance.ActiveCampaign.PurchasedEquipment.Contains(skin5.UniqueAssetId))
				{
					PlayerProfile.Instance.ActiveCampaign.MyGladiator.ArmorWearing = skin5.UniqueAssetId;
					SingletonMonoBehaviour<VillageActionsManager>.Instance.RefreshGladiator();
					this.ShowTooltip(skin5, SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UIHeroArmorSlot>());
					if (this.AcceptPurchaseSfx != null)
					{
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(this.AcceptPurchaseSfx);
						return;
					}
				}
				else
				{
					if (!component.IsUnlockedToPurchase())
					{
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SingletonMonoBehaviour<AudioManager>.Instance.UIErrorClip);
						return;
					}
					// Equal amounts are allowed: a cost of 300 with 300 Dinari buys the armor and
					// leaves 0.
					if (skin5.Cost <= PlayerProfile.Instance.ActiveCampaign.Dinari)
					{
						PlayerProfile.Instance.ActiveCampaign.PurchasedEquipment.Add(skin5.UniqueAssetId);
						PlayerProfile.Instance.ActiveCampaign.MyGladiator.ArmorWearing = skin5.UniqueAssetId;
						PlayerProfile.Instance.ActiveCampaign.Dinari -= skin5.Cost;
						SingletonMonoBehaviour<VillageActionsManager>.Instance.RefreshGladiator();
						this.ShowTooltip(skin5, SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UIHeroArmorSlot>());
						// Seeds the part choices for the new armor: each part flagged IsDefault in
						// each group adds an entry whose ActiveIndex is that part's position. A
						// group with two parts flagged default therefore adds two entries.
						for (int num10 = 0; num10 < this.ArmorSlotToUseSubskins.Skin.Subskins.Length; num10++)
						{
							for (int num11 = 0; num11 < this.ArmorSlotToUseSubskins.Skin.Subskins[num10].SkinParts.Length; num11++)
							{
								if (this.ArmorSlotToUseSubskins.Skin.Subskins[num10].SkinParts[num11].IsDefault)
								{
									PlayerProfile.Instance.ActiveCampaign.MyGladiator.ActiveSkins2.Add(new GladiatorDataStruct.GroupSubskins
									{
										DefaultFullArmor = this.ArmorSlotToUseSubskins.Skin.UniqueAssetId,
										GroupId = this.ArmorSlotToUseSubskins.Skin.Subskins[num10].GroupId,
										ActiveIndex = num11
									});
								}
							}
						}
						// After a purchase the view moves straight to the parts editor.
						// StartCoroutine runs the coroutine only up to its first yield, and the
						// lines after this call run before the fade completes.
						base.StartCoroutine(this.ActivateSubskinArmor());
						if (this.AcceptPurchaseSfx != null)
						{
							SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(this.AcceptPurchaseSfx);
						}
						// DoesOwnAllArmor counts only slots active in the hierarchy, so its result
						// relies on the armor grid still being shown at this point.
						if (this.DoesOwnAllArmor())
						{
							SingletonMonoBehaviour<AchievementManager>.Instance.UnlockAchievement(Achievement.ARMORMAN_ACH);
						}
					}
				}
			}
			else
			{
				// The same action as in the category view: open the parts editor for the armor
				// currently worn. The lookup goes through the armor grid, not through the selected
				// slot.
				if (id == HotkeyId.ThirdActionButton)
				{
					SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UIHeroArmorSlot>();
					this.ArmorSlotToUseSubskins = null;
					GameObject gameObject = this.AllAvailableArmorUIRoot.transform.GetChild(0).gameObject;
					for (int num12 = 0; num12 < gameObject.transform.childCount; num12++)
					{
						if (gameObject.transform.GetChild(num12).GetComponent<UIHeroArmorSlot>().Skin.UniqueAssetId == PlayerProfile.Instance.ActiveCampaign.MyGladiator.ArmorWearing)
						{
							this.ArmorSlotToUseSubskins = gameObject.transform.GetChild(num12).GetComponent<UIHeroArmorSlot>();
							break;
						}
					}
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
					base.StartCoroutine(this.ActivateSubskinArmor());
					return;
				}
				if (id == HotkeyId.FourthActionButton)
				{
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
					SingletonMonoBehaviour<TutorialManager>.Instance.ShowFullscreenTutorial(TutorialId.LearnAboutWeaponsAndArmor, false);
					return;
				}
				if (id == HotkeyId.Menu || (controller != null && id == HotkeyId.SecondaryActionButton))
				{
					this.OnLeave(true);
					return;
				}
			}
		}
		else if (this.AllAvailableWeaponsUIRoot.activeInHierarchy)
		{
			// The weapons grid has more rows, so each left edge maps to its own page. Slots 4 and
			// 8 give page 0, slot 12 gives page 1 and slot 16 gives page 2, all clamped to
			// MaxWeaponPages.
			if (id == HotkeyId.MoveLeft)
			{
				for (int num13 = 0; num13 < this.ActiveChildrenRoot.transform.childCount; num13++)
				{
					if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == this.ActiveChildrenRoot.transform.GetChild(num13).gameObject)
					{
						if (num13 == 8 || num13 == 4)
						{
							this.SetWeapons(0);
						}
						else if (num13 == 12)
						{
							this.SetWeapons(1);
						}
						else if (num13 == 16)
						{
							this.SetWeapons(2);
						}
					}
				}
				SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(this.Selector, list.ToArray(), this.SelectorRootCanvas, false, false, true);
				UISelectWeaponArmorToEquipSlot component2 = SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UISelectWeaponArmorToEquipSlot>();
				this.ShowTooltip(component2.ItemRef, this.AllAvailableWeaponsUIRoot, component2);
				return;
			}
			// The right edges mirror the left ones: slots 3 and 7 give page 1, slot 11 gives page
			// 2 and slot 15 gives page 3.
			if (id == HotkeyId.MoveRight)
			{
				for (int num14 = 0; num14 < this.ActiveChildrenRoot.transform.childCount; num14++)
				{
					if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == this.ActiveChildrenRoot.transform.GetChild(num14).gameObject)
					{
						if (num14 == 3 || num14 == 7)
						{
							this.SetWeapons(1);
						}
						else if (num14 == 11)
						{
							this.SetWeapons(2);
						}
						else if (num14 == 15)
						{
							this.SetWeapons(3);
						}
					}
				}
				SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(this.Selector, list.ToArray(), this.SelectorRootCanvas, false, false, true);
				UISelectWeaponArmorToEquipSlot component3 = SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UISelectWeaponArmorToEquipSlot>();
				this.ShowTooltip(component3.ItemRef, this.AllAvailableWeaponsUIRoot, component3);
				return;
			}
			if (id == HotkeyId.MoveUp)
			{
				for (int num15 = 0; num15 < 4; num15++)
				{
					SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(this.Selector, list.ToArray(), this.SelectorRootCanvas, false, false, num15 == 2);
				}
				this.SetWeapons(this.CurrentPageIndex - 1);
				UISelectWeaponArmorToEquipSlot component4 = SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UISelectWeaponArmorToEquipSlot>();
				this.ShowTooltip(component4.ItemRef, this.AllAvailableWeaponsUIRoot, component4);
				return;
			}
			if (id == HotkeyId.MoveDown)
			{
				for (int num16 = 0; num16 < 4; num16++)
				{
					SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(this.Selector, list.ToArray(), this.SelectorRootCanvas, false, false, num16 == 2);
				}
				this.SetWeapons(this.CurrentPageIndex + 1);
				UISelectWeaponArmorToEquipSlot component5 = SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UISelectWeaponArmorToEquipSlot>();
				this.ShowTooltip(component5.ItemRef, this.AllAvailableWeaponsUIRoot, component5);
				return;
			}
			// Weapons are priced by ItemRef.UpgradeCost, not by a Cost field. An owned weapon only
			// becomes WeapongUsing. A locked weapon plays the error clip. An affordable weapon is
			// bought, equipped and paid for from Dinari.
			if (id == HotkeyId.MainActionButton)
			{
				UISelectWeaponArmorToEquipSlot component6 = SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UISelectWeaponArmorToEquipSlot>();
				if (PlayerProfile.Instance.ActiveCampaign.PurchasedEquipment.Contains(component6.ItemRef.UniqueAssetId))
				{
					PlayerProfile.Instance.ActiveCampaign.MyGladiator.WeapongUsing = component6.ItemRef.UniqueAssetId;
					SingletonMonoBehaviour<VillageActionsManager>.Instance.RefreshGladiator();
					if (this.AcceptPurchaseSfx != null)
					{
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(this.AcceptPurchaseSfx);
						return;
					}
				}
				else
				{
					if (!component6.IsUnlockedToPurchase())
					{
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SingletonMonoBehaviour<AudioManager>.Instance.UIErrorClip);
						return;
					}
					if (component6.ItemRef.UpgradeCost <= PlayerProfile.Instance.ActiveCampaign.Dinari)
					{
						PlayerProfile.Instance.ActiveCampaign.PurchasedEquipment.Add(component6.ItemRef.UniqueAssetId);
						PlayerProfile.Instance.ActiveCampaign.MyGladiator.WeapongUsing = component6.ItemRef.UniqueAssetId;
						PlayerProfile.Instance.ActiveCampaign.Dinari -= component6.ItemRef.UpgradeCost;
						SingletonMonoBehaviour<VillageActionsManager>.Instance.RefreshGladiator();
						this.ShowTooltip(component6.ItemRef, this.AllAvailableWeaponsUIRoot, component6);
						// Turning UIPageRoot off and on makes Unity call OnDisable and then
						// OnEnable on the active components beneath it, after the purchase has
						// been recorded.
						this.UIPageRoot.SetActive(false);
						this.UIPageRoot.SetActive(true);
						if (this.AcceptPurchaseSfx != null)
						{
							SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(this.AcceptPurchaseSfx);
						}
						// The achievement check runs after each purchase, so it unlocks as soon as
						// the last visible weapon is bought.
						if (this.DoesOwnAllWeapons())
						{
							SingletonMonoBehaviour<AchievementManager>.Instance.UnlockAchievement(Achievement.SWORDSMAN_ACH);
							return;
						}
					}
				}
			}
			else
			{
				if (id == HotkeyId.FourthActionButton)
				{
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
					SingletonMonoBehaviour<TutorialManager>.Instance.ShowFullscreenTutorial(TutorialId.LearnAboutWeaponsAndArmor, false);
					return;
				}
				if (id == HotkeyId.Menu || (controller != null && id == HotkeyId.SecondaryActionButton))
				{
					this.OnLeave(true);
					return;
				}
			}
		}
		else if (this.AllAvailableShieldsAndNetsUIRoot.activeInHierarchy)
		{
			if (id == HotkeyId.MoveLeft)
			{
				for (int num17 = 0; num17 < this.ActiveChildrenRoot.transform.childCount; num17++)
				{
					if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == this.ActiveChildrenRoot.transform.GetChild(num17).gameObject && (num17 == 8 || num17 == 4))
					{
						this.SetShields(0);
					}
				}
				SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(this.Selector, list.ToArray(), this.SelectorRootCanvas, false, false, true);
				UISelectWeaponArmorToEquipSlot component7 = SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UISelectWeaponArmorToEquipSlot>();
				this.ShowTooltip(component7.ItemRef, this.AllAvailableShieldsAndNetsUIRoot, component7);
				return;
			}
			if (id == HotkeyId.MoveRight)
			{
				for (int num18 = 0; num18 < this.ActiveChildrenRoot.transform.childCount; num18++)
				{
					if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == this.ActiveChildrenRoot.transform.GetChild(num18).gameObject && (num18 == 3 || num18 == 7))
					{
						this.SetShields(1);
					}
				}
				SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(this.Selector, list.ToArray(), this.SelectorRootCanvas, false, false, true);
				UISelectWeaponArmorToEquipSlot component8 = SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UISelectWeaponArmorToEquipSlot>();
				this.ShowTooltip(component8.ItemRef, this.AllAvailableShieldsAndNetsUIRoot, component8);
				return;
			}
			if (id == HotkeyId.MoveUp)
			{
				for (int num19 = 0; num19 < 4; num19++)
				{
					SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(this.Selector, list.ToArray(), this.SelectorRootCanvas, false, false, num19 == 2);
				}
				this.SetShields(this.CurrentPageIndex - 1);
				UISelectWeaponArmorToEquipSlot component9 = SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UISelectWeaponArmorToEquipSlot>();
				this.ShowTooltip(component9.ItemRef, this.AllAvailableShieldsAndNetsUIRoot, component9);
				return;
			}
			if (id == HotkeyId.MoveDown)
			{
				for (int num20 = 0; num20 < 4; num20++)
				{
					SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(this.Selector, list.ToArray(), this.SelectorRootCanvas, false, false, num20 == 2);
				}
				this.SetShields(this.CurrentPageIndex + 1);
				UISelectWeaponArmorToEquipSlot component10 = SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UISelectWeaponArmorToEquipSlot>();
				this.ShowTooltip(component10.ItemRef, this.AllAvailableShieldsAndNetsUIRoot, component10);
				return;
			}
			// Shields and nets follow the weapon flow. Choosing one sets ShieldNetUsing, they are
			// priced by UpgradeCost, and the shields achievement is checked after each purchase.
			if (id == HotkeyId.MainActionButton)
			{
				UISelectWeaponArmorToEquipSlot component11 = SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<UISelectWeaponArmorToEquipSlot>();
				if (PlayerProfile.Instance.ActiveCampaign.PurchasedEquipment.Contains(component11.ItemRef.UniqueAssetId))
				{
					PlayerProfile.Instance.ActiveCampaign.MyGladiator.ShieldNetUsing = component11.ItemRef.UniqueAssetId;
					SingletonMonoBehaviour<VillageActionsManager>.Instance.RefreshGladiator();
					this.ShowTooltip(component11.ItemRef, this.AllAvailableShieldsAndNetsUIRoot, component11);
					if (this.AcceptPurchaseSfx != null)
					{
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(this.AcceptPurchaseSfx);
						return;
					}
				}
				else
				{
					if (!component11.IsUnlockedToPurchase())
					{
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SingletonMonoBehaviour<AudioManager>.Instance.UIErrorClip);
						return;
					}
					if (component11.ItemRef.UpgradeCost <= PlayerProfile.Instance.ActiveCampaign.Dinari)
					{
						PlayerProfile.Instance.ActiveCampaign.PurchasedEquipment.Add(component11.ItemRef.UniqueAssetId);
						PlayerProfile.Instance.ActiveCampaign.MyGladiator.ShieldNetUsing = component11.ItemRef.UniqueAssetId;
						PlayerProfile.Instance.ActiveCampaign.Dinari -= component11.ItemRef.UpgradeCost;
						SingletonMonoBehaviour<VillageActionsManager>.Instance.RefreshGladiator();
						this.UIPageRoot.SetActive(false);
						this.UIPageRoot.SetActive(true);
						if (this.AcceptPurchaseSfx != null)
						{
							SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(this.AcceptPurchaseSfx);
						}
						if (this.DoesOwnAllShields())
						{
							SingletonMonoBehaviour<AchievementManager>.Instance.UnlockAchievement(Achievement.SHIELDMAN_ACH);
							return;
						}
					}
				}
			}
			else if (id == HotkeyId.FourthActionButton)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
				SingletonMonoBehaviour<TutorialManager>.Instance.ShowFullscreenTutorial(TutorialId.LearnAboutWeaponsAndArmor, false);
				return;
			}
			else if (id == HotkeyId.Menu || (controller != null && id == HotkeyId.SecondaryActionButton))
			{
				this.OnLeave(true);
				return;
			}
		}
	}

	/// <summary>
	/// Clamps the index to 0..2 (3 becomes 2, -1 becomes 0). Each entry then shows its second child
	/// and hides its first, and only the chosen entry is flipped back. The category container needs
	/// at least three children.
	/// </summary>
	private void SetChapterSelectorTo(int index)
	{
		this.CurrentChapterSelectorIndex = index;
		if (this.CurrentChapterSelectorIndex < 0)
		{
			this.CurrentChapterSelectorIndex = 0;
		}
		if (this.CurrentChapterSelectorIndex > 2)
		{
			this.CurrentChapterSelectorIndex = 2;
		}
		for (int i = 0; i < this.SelectWhatToShowUIRoot.transform.GetChild(0).childCount; i++)
		{
			this.SelectWhatToShowUIRoot.transform.GetChild(0).GetChild(i).GetChild(0).gameObject.SetActive(false);
			this.SelectWhatToShowUIRoot.transform.GetChild(0).GetChild(i).GetChild(1).gameObject.SetActive(true);
		}
		this.SelectWhatToShowUIRoot.transform.GetChild(0).GetChild(this.CurrentChapterSelectorIndex).GetChild(0).gameObject.SetActive(true);
		this.SelectWhatToShowUIRoot.transform.GetChild(0).GetChild(this.CurrentChapterSelectorIndex).GetChild(1).gameObject.SetActive(false);
	}

	/// <summary>
	/// The argument picks the grid: 0 for weapons, 1 for shields, 2 for armor. Any other value
	/// leaves all four grids hidden and ActiveChildrenRoot unchanged. Whichever root is showing
	/// fades from normal to small, and the list root then fades in from big to normal with the
	/// selector hidden until the fade ends.
	/// </summary>
	private IEnumerator ActivateWeaponsAndArmor(int weapons0shields1armor2)
	{
		this.Selector = this.SelectorForWeaponArmorShield;
		this.SelectorRootCanvas = this.SelectorContentRootForWeaponArmorShield;
		this.Selector.SetActive(false);
		if (this.RootUI_Categories.activeInHierarchy)
		{
			SingletonMonoBehaviour<UIScreenFader>.Instance.PrepareToFadeFromNormalToSmallOrSmallToNormal(this.RootUI_Categories, this.cachedCategories);
		}
		else
		{
			SingletonMonoBehaviour<UIScreenFader>.Instance.PrepareToFadeFromNormalToSmallOrSmallToNormal(this.RootUI_WeaponsArmorShields, this.cachedWeaponArmorUI);
		}
		SingletonMonoBehaviour<UIScreenFader>.Instance.FadeFromNormalToSmall();
		while (SingletonMonoBehaviour<UIScreenFader>.Instance.IsFadingFromNormalToSmall)
		{
			yield return null;
		}
		this.RootUI_Categories.SetActive(false);
		this.RootUI_WeaponsArmorShields.SetActive(true);
		this.TooltipRootUI.SetActive(true);
		// All four grids are hidden first, so that only the chosen one is active. PerformAction
		// relies on this, because it picks its branch by which grid is active.
		this.AllAvailableArmorUIRoot.SetActive(false);
		this.AllAvailableWeaponsUIRoot.SetActive(false);
		this.AllAvailableShieldsAndNetsUIRoot.SetActive(false);
		this.AllAvailableArmorSkinParts.SetActive(false);
		if (weapons0shields1armor2 == 0)
		{
			this.TitleText.GetComponent<Text>().text = "Weapons";
			// The chosen grid's container becomes the set the selector walks, and the tooltip
			// starts on its first slot to match the selector placed below.
			this.ActiveChildrenRoot = this.AllAvailableWeaponsUIRoot.transform.GetChild(0).gameObject;
			this.AllAvailableWeaponsUIRoot.SetActive(true);
			this.ShowTooltip(this.ActiveChildrenRoot.transform.GetChild(0).GetComponent<UISelectWeaponArmorToEquipSlot>().ItemRef, this.AllAvailableWeaponsUIRoot, this.ActiveChildrenRoot.transform.GetChild(0).GetComponent<UISelectWeaponArmorToEquipSlot>());
		}
		else if (weapons0shields1armor2 == 1)
		{
			this.TitleText.GetComponent<Text>().text = "Shields";
			this.ActiveChildrenRoot = this.AllAvailableShieldsAndNetsUIRoot.transform.GetChild(0).gameObject;
			this.AllAvailableShieldsAndNetsUIRoot.SetActive(true);
			this.ShowTooltip(this.ActiveChildrenRoot.transform.GetChild(0).GetComponent<UISelectWeaponArmorToEquipSlot>().ItemRef, this.AllAvailableShieldsAndNetsUIRoot, this.ActiveChildrenRoot.transform.GetChild(0).GetComponent<UISelectWeaponArmorToEquipSlot>());
		}
		else if (weapons0shields1armor2 == 2)
		{
			this.TitleText.GetComponent<Text>().text = "Armor";
			this.ActiveChildrenRoot = this.AllAvailableArmorUIRoot.transform.GetChild(0).gameObject;
			this.AllAvailableArmorUIRoot.SetActive(true);
			this.ShowTooltip(this.ActiveChildrenRoot.transform.GetChild(0).GetComponent<UIHeroArmorSlot>().Skin, this.ActiveChildrenRoot.transform.GetChild(0).GetComponent<UIHeroArmorSlot>());
		}
		SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(this.Selector, this.ActiveChildrenRoot.transform.GetChild(0).gameObject, this.SelectorRootCanvas, false);
		// Fills the cache from the fader's stored objects when it is still empty, so every later
		// big-to-normal fade of the list root reuses the same snapshot.
		if (this.cachedWeaponArmorUI.Count == 0)
		{
			SingletonMonoBehaviour<UIScreenFader>.Instance.PrepareToFadeFromBigToNormal(this.RootUI_WeaponsArmorShields, this.cachedWeaponArmorUI);
			this.cachedWeaponArmorUI.AddRange(SingletonMonoBehaviour<UIScreenFader>.Instance.FadeInOutStoreObjects);
		}
		else
		{
			SingletonMonoBehaviour<UIScreenFader>.Instance.PrepareToFadeFromBigToNormal(this.RootUI_WeaponsArmorShields, this.cachedWeaponArmorUI);
		}
		SingletonMonoBehaviour<UIScreenFader>.Instance.FadeFromBigToNormal();
		while (SingletonMonoBehaviour<UIScreenFader>.Instance.IsFadingFromBigToNormal)
		{
			yield return null;
		}
		this.Selector.SetActive(true);
		yield break;
	}

	/// <summary>
	/// Opens the armor-parts editor for ArmorSlotToUseSubskins, which must be set before this
	/// starts. The coroutine fades out the current root, shows only the parts grid, fills its slots
	/// from the armor's groups, marks the active parts, resets the page and fades the list root
	/// back in.
	/// </summary>
	private IEnumerator ActivateSubskinArmor()
	{
		this.Selector = this.SelectorForWeaponArmorShield;
		// The parts view shares the list view's selector object but uses its own content canvas.
		this.SelectorRootCanvas = this.SelectorContentRootForSubskinArmor;
		this.Selector.SetActive(false);
		if (this.RootUI_WeaponsArmorShields.activeInHierarchy)
		{
			SingletonMonoBehaviour<UIScreenFader>.Instance.PrepareToFadeFromNormalToSmallOrSmallToNormal(this.RootUI_WeaponsArmorShields, this.cachedWeaponArmorUI);
		}
		else
		{
			SingletonMonoBehaviour<UIScreenFader>.Instance.PrepareToFadeFromNormalToSmallOrSmallToNormal(this.RootUI_Categories, this.cachedCategories);
		}
		SingletonMonoBehaviour<UIScreenFader>.Instance.FadeFromNormalToSmall();
		while (SingletonMonoBehaviour<UIScreenFader>.Instance.IsFadingFromNormalToSmall)
		{
			yield return null;
		}
		base.CloseTooltip();
		this.AllAvailableArmorUIRoot.SetActive(false);
		this.AllAvailableWeaponsUIRoot.SetActive(false);
		this.AllAvailableShieldsAndNetsUIRoot.SetActive(false);
		this.AllAvailableArmorSkinParts.SetActive(true);
		this.RootUI_WeaponsArmorShields.SetActive(true);
		this.RootUI_Categories.SetActive(false);
		this.TitleText.GetComponent<Text>().text = "Customize Armor";
		this.ActiveChildrenRoot = this.AllAvailableArmorSkinParts.transform.GetChild(0).gameObject;
		// The parallel lists are rebuilt from empty, and every slot is hidden before filling, so
		// slots from a previously viewed armor do not stay visible.
		this.SubskinsViewing.Clear();
		this.SubskinsGroupsViewing.Clear();
		for (int i = 0; i < this.ActiveChildrenRoot.transform.childCount; i++)
		{
			this.ActiveChildrenRoot.transform.GetChild(i).gameObject.SetActive(false);
		}
		int num = 0;
		// Fills slots in group-major order: each part of each group takes the next slot. Groups
		// with 3 and 2 parts fill slots 0-2 for the first group and 3-4 for the second. More parts
		// than slot children makes GetChild throw.
		for (int j = 0; j < this.ArmorSlotToUseSubskins.Skin.Subskins.Length; j++)
		{
			for (int k = 0; k < this.ArmorSlotToUseSubskins.Skin.Subskins[j].SkinParts.Length; k++)
			{
				this.SubskinsGroupsViewing.Add(this.ArmorSlotToUseSubskins.Skin.Subskins[j]);
				HeroGladiatorSubskin heroGladiatorSubskin = this.ArmorSlotToUseSubskins.Skin.Subskins[j].SkinParts[k];
				this.SubskinsViewing.Add(heroGladiatorSubskin);
				this.ActiveChildrenRoot.transform.GetChild(num).gameObject.SetActive(true);
				// Inside each slot, child 0 holds the visuals: its child 1 is the RawImage that
				// shows the part's preview, and its child 2 is the marker for an active part.
				this.ActiveChildrenRoot.transform.GetChild(num).transform.GetChild(0).GetChild(1).GetComponent<RawImage>().texture = heroGladiatorSubskin.PreviewOnGladiator;
				num++;
			}
		}
		this.SetActiveSubskinIcons();
		// The cap of 0 always forces page 0 here. Later scrolling in PerformAction uses a cap of 1
		// when more than eight parts are listed.
		this.SetGenericPage(this.AllAvailableArmorSkinParts, 0, 0);
		SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(this.Selector, this.ActiveChildrenRoot.transform.GetChild(0).gameObject, this.SelectorRootCanvas, false);
		SingletonMonoBehaviour<UIScreenFader>.Instance.PrepareToFadeFromBigToNormal(this.RootUI_WeaponsArmorShields, this.cachedWeaponArmorUI);
		SingletonMonoBehaviour<UIScreenFader>.Instance.FadeFromBigToNormal();
		while (SingletonMonoBehaviour<UIScreenFader>.Instance.IsFadingFromBigToNormal)
		{
			yield return null;
		}
		this.Selector.SetActive(true);
		yield break;
	}

	/// <summary>
	/// Walks the groups and parts in the same group-major order as ActivateSubskinArmor, so the
	/// counter num lands on the slot that shows each part. The active marker follows
	/// IsSubskinActive for the armor id, the group id and the part's index within its group. Both
	/// loops must stay in the same order.
	/// </summary>
	private void SetActiveSubskinIcons()
	{
		int num = 0;
		for (int i = 0; i < this.ArmorSlotToUseSubskins.Skin.Subskins.Length; i++)
		{
			for (int j = 0; j < this.ArmorSlotToUseSubskins.Skin.Subskins[i].SkinParts.Length; j++)
			{
				bool flag = PlayerProfile.Instance.ActiveCampaign.MyGladiator.IsSubskinActive(this.ArmorSlotToUseSubskins.Skin.UniqueAssetId, this.ArmorSlotToUseSubskins.Skin.Subskins[i].GroupId, j);
				this.ActiveChildrenRoot.transform.GetChild(num).transform.GetChild(0).GetChild(2).gameObject.SetActive(flag);
				num++;
			}
		}
	}

	/// <summary>
	/// Hides the active-item graphic, then gathers the slot components of the current container's
	/// children. A child carrying both slot types is added twice. The first slot matching the worn
	/// armor or the weapon or shield in use is passed to SetActiveItemTo. If nothing matches, as in
	/// the parts view whose slots carry neither component, the graphic stays hidden.
	/// </summary>
	private void SetActiveItem()
	{
		this.ActiveItemGraphicUI.SetActive(false);
		List<MonoBehaviour> list = new List<MonoBehaviour>();
		for (int i = 0; i < this.ActiveChildrenRoot.transform.childCount; i++)
		{
			UISelectWeaponArmorToEquipSlot component = this.ActiveChildrenRoot.transform.GetChild(i).GetComponent<UISelectWeaponArmorToEquipSlot>();
			UIHeroArmorSlot component2 = this.ActiveChildrenRoot.transform.GetChild(i).GetComponent<UIHeroArmorSlot>();
			if (component != null)
			{
				list.Add(component);
			}
			if (component2 != null)
			{
				list.Add(component2);
			}
		}
		for (int j = 0; j < list.Count; j++)
		{
			UISelectWeaponArmorToEquipSlot component3 = list[j].GetComponent<UISelectWeaponArmorToEquipSlot>();
			UIHeroArmorSlot component4 = list[j].GetComponent<UIHeroArmorSlot>();
			if (component4 != null && component4.Skin.UniqueAssetId == PlayerProfile.Instance.ActiveCampaign.MyGladiator.ArmorWearing)
			{
				this.SetActiveItemTo(list[j].gameObject, 2);
				return;
			}
			if (component3 != null && (component3.ItemRef.UniqueAssetId == PlayerProfile.Instance.ActiveCampaign.MyGladiator.WeapongUsing || component3.ItemRef.UniqueAssetId == PlayerProfile.Instance.ActiveCampaign.MyGladiator.ShieldNetUsing))
			{
				this.SetActiveItemTo(list[j].gameObject, 2);
				return;
			}
		}
	}

	/// <summary>
	/// Shows the tooltip panel, resets the warning and updates the equipped marker before writing
	/// any text. Locked slots get an empty title, the locked question mark and, when a prerequisite
	/// is set, a warning naming its level. Unlocked items get their name and a body built in a
	/// fixed order: level, damage, bonuses, block range, price, Purchased, Equipped.
	/// </summary>
	public void ShowTooltip(EquipmentItemData currentItem, GameObject rootItemList, UISelectWeaponArmorToEquipSlot slot)
	{
		this.TooltipTitle.transform.parent.gameObject.SetActive(true);
		this.TooltipTitle.gameObject.SetActive(true);
		this.TooltipText.gameObject.SetActive(true);
		this.TooltipWarningText.SetActive(false);
		this.SetActiveItem();
		if (!slot.IsUnlockedToPurchase())
		{
			this.TooltipTitle.GetComponent<TextMeshProUGUI>().text = string.Empty;
			this.TooltipText.GetComponent<TextMeshProUGUI>().text = VillageBuilding.GetLockedQuestionMark();
			// A non-empty RequiresAnyOfThoseItemUnlocked array takes priority, and only its first
			// entry's level is quoted. RequiresItemUnlocked is checked after it through its
			// conversion to bool.
			if (slot.RequiresAnyOfThoseItemUnlocked != null && slot.RequiresAnyOfThoseItemUnlocked.Length != 0)
			{
				this.TooltipWarningText.SetActive(true);
				int itemLevel = slot.RequiresAnyOfThoseItemUnlocked[0].ItemRef.ItemLevel;
				this.TooltipWarningText.GetComponent<TextMeshProUGUI>().text = string.Format("You must first purchase a level {0} weapon", itemLevel);
				return;
			}
			if (slot.RequiresItemUnlocked)
			{
				this.TooltipWarningText.SetActive(true);
				this.TooltipWarningText.GetComponent<TextMeshProUGUI>().text = string.Format("You must first purchase a level {0} shield", slot.RequiresItemUnlocked.ItemRef.ItemLevel);
				return;
			}
		}
		else
		{
			this.TooltipTitle.GetComponent<TextMeshProUGUI>().text = currentItem.DisplayName;
			this.TooltipText.GetComponent<TextMeshProUGUI>().text = string.Empty;
			// The level line is written only for levels above 0.
			if (currentItem.ItemLevel > 0)
			{
				TextMeshProUGUI component = this.TooltipText.GetComponent<TextMeshProUGUI>();
				component.text = component.text + "<size=90%>Level " + currentItem.ItemLevel.ToString() + "</size>\n";
			}
			// The as cast yields null for items that are not weapons, so only weapons show a
			// damage range. F0 rounds each bound to whole numbers, so 12.6 is shown as 13.
			WeaponItemData weaponItemData = currentItem as WeaponItemData;
			if (weaponItemData != null)
			{
				TextMeshProUGUI component2 = this.TooltipText.GetComponent<TextMeshProUGUI>();
				component2.text = string.Concat(new string[]
				{
					component2.text,
					"\nDamage:\n",
					VillageBuilding.ColorCodeOrange(VillageBuilding.GetLargeNumberSize(weaponItemData.MinDamage.ToString("F0") + "-" + weaponItemData.MaxDamage.ToString("F0")))
				});
			}
			if (currentItem.BonusDamage > 0)
			{
				TextMeshProUGUI component3 = this.TooltipText.GetComponent<TextMeshProUGUI>();
				component3.text = component3.text + "\nDamage: +" + currentItem.BonusDamage.ToString();
			}
			if (currentItem.BonusHealth > 0)
			{
				TextMeshProUGUI component4 = this.TooltipText.GetComponent<TextMeshProUGUI>();
				component4.text = component4.text + "\nHealth\n" + VillageBuilding.ColorCodeOrange(VillageBuilding.GetLargeNumberSize("+" + currentItem.BonusHealth.ToString()));
			}
			if (currentItem.BonusMovement > 0)
			{
				TextMeshProUGUI component5 = this.TooltipText.GetComponent<TextMeshProUGUI>();
				component5.text = component5.text + "\nMovement: +" + currentItem.BonusMovement.ToString();
			}
			if (currentItem.BonusUltimateSlot > 0)
			{
				TextMeshProUGUI component6 = this.TooltipText.GetComponent<TextMeshProUGUI>();
				component6.text = component6.text + "\nUltimate: +" + currentItem.BonusUltimateSlot.ToString() + " seconds";
			}
			// The block range appears only when its minimum is above 0. The maximum is then
			// printed beside it unchanged.
			if (currentItem.ShieldDamageBlockPercentageMin > 0)
			{
				TextMeshProUGUI component7 = this.TooltipText.GetComponent<TextMeshProUGUI>();
				component7.text = string.Concat(new string[]
				{
					component7.text,
					"\n\nDamage to Block\n",
					VillageBuilding.ColorCodeOrange(VillageBuilding.GetLargeNumberSize(currentItem.ShieldDamageBlockPercentageMin.ToString() + "% - " + currentItem.ShieldDamageBlockPercentageMax.ToString() + "%"))
				});
			}
			if (!PlayerProfile.Instance.ActiveCampaign.PurchasedEquipment.Contains(currentItem.UniqueAssetId) && !slot.IsUnlockedToPurchase())
			{
				this.TooltipWarningText.SetActive(true);
				this.TooltipWarningText.GetComponent<TextMeshProUGUI>().text = "You can not upgrade to this item yet";
			}
			// An UpgradeCost of 0 is shown as Free instead of a number.
			if (currentItem.UpgradeCost == 0)
			{
				TextMeshProUGUI component8 = this.TooltipText.GetComponent<TextMeshProUGUI>();
				component8.text = component8.text + "\n\nCoins:\n" + VillageBuilding.ColorCodeOrange(VillageBuilding.GetLargeNumberSize("Free"));
			}
			else
			{
				TextMeshProUGUI component9 = this.TooltipText.GetComponent<TextMeshProUGUI>();
				component9.text = component9.text + "\n\nCoins:\n" + VillageBuilding.ColorCodeOrange(VillageBuilding.GetLargeNumberSize(currentItem.UpgradeCost.ToString()));
			}
			if (PlayerProfile.Instance.ActiveCampaign.PurchasedEquipment.Contains(currentItem.UniqueAssetId))
			{
				TextMeshProUGUI component10 = this.TooltipText.GetComponent<TextMeshProUGUI>();
				component10.text += VillageBuilding.ColorCodeOrange("\n\nPurchased");
			}
			// The item counts as equipped when its id matches any of the three equipped ids:
			// armor, shield or net, or weapon.
			if (PlayerProfile.Instance.ActiveCampaign.MyGladiator.ArmorWearing == currentItem.UniqueAssetId || PlayerProfile.Instance.ActiveCampaign.MyGladiator.ShieldNetUsing == currentItem.UniqueAssetId || PlayerProfile.Instance.ActiveCampaign.MyGladiator.WeapongUsing == currentItem.UniqueAssetId)
			{
				TextMeshProUGUI component11 = this.TooltipText.GetComponent<TextMeshProUGUI>();
				component11.text += VillageBuilding.ColorCodeOrange(" & Equipped");
			}
		}
	}

	/// <summary>
	/// Builds the armor tooltip with the same steps as the equipment version. A locked armor slot
	/// shows a warning only when RequiresItemUnlocked is set, quoting that armor's Skin.Level. For
	/// unlocked armor the Health line is always written, since armor has no conditional bonus
	/// fields here.
	/// </summary>
	public void ShowTooltip(HeroGladiatorWeaponArmorSkin skin, UIHeroArmorSlot armorSlot)
	{
		this.TooltipTitle.transform.parent.gameObject.SetActive(true);
		this.TooltipTitle.gameObject.SetActive(true);
		this.TooltipText.gameObject.SetActive(true);
		this.TooltipWarningText.SetActive(false);
		this.SetActiveItem();
		if (!armorSlot.IsUnlockedToPurchase())
		{
			this.TooltipTitle.GetComponent<TextMeshProUGUI>().text = string.Empty;
			this.TooltipText.GetComponent<TextMeshProUGUI>().text = VillageBuilding.GetLockedQuestionMark();
			if (armorSlot.RequiresItemUnlocked)
			{
				this.TooltipWarningText.SetActive(true);
				this.TooltipWarningText.GetComponent<TextMeshProUGUI>().text = string.Format("You must first purchase a level {0} armor", armorSlot.RequiresItemUnlocked.Skin.Level);
				return;
			}
		}
		else
		{
			this.TooltipTitle.GetComponent<TextMeshProUGUI>().text = skin.DisplayName;
			this.TooltipText.GetComponent<TextMeshProUGUI>().text = string.Empty;
			if (skin.Level > 0)
			{
				TextMeshProUGUI component = this.TooltipText.GetComponent<TextMeshProUGUI>();
				component.text = component.text + "<size=90%>Level " + skin.Level.ToString() + "</size>\n";
			}
			TextMeshProUGUI component2 = this.TooltipText.GetComponent<TextMeshProUGUI>();
			component2.text = component2.text + "\nHealth\n" + VillageBuilding.ColorCodeOrange(VillageBuilding.GetLargeNumberSize(skin.Health.ToString()));
			if (!PlayerProfile.Instance.ActiveCampaign.PurchasedEquipment.Contains(skin.UniqueAssetId) && !armorSlot.IsUnlockedToPurchase())
			{
				this.TooltipWarningText.SetActive(true);
				this.TooltipWarningText.GetComponent<TextMeshProUGUI>().text = "You can not upgrade to this item yet";
			}
			// A Cost of 0 is shown as Free. Other amounts show the armor's Cost, the same value
			// the purchase branch compares with Dinari.
			if (skin.Cost == 0)
			{
				TextMeshProUGUI component3 = this.TooltipText.GetComponent<TextMeshProUGUI>();
				component3.text = component3.text + "\n\nCoins:\n" + VillageBuilding.ColorCodeOrange(VillageBuilding.GetLargeNumberSize("Free"));
			}
			else
			{
				TextMeshProUGUI component4 = this.TooltipText.GetComponent<TextMeshProUGUI>();
				component4.text = component4.text + "\n\nCoins\n" + VillageBuilding.ColorCodeOrange(VillageBuilding.GetLargeNumberSize(skin.Cost.ToString()));
			}
			if (PlayerProfile.Instance.ActiveCampaign.PurchasedEquipment.Contains(skin.UniqueAssetId))
			{
				TextMeshProUGUI component5 = this.TooltipText.GetComponent<TextMeshProUGUI>();
				component5.text += VillageBuilding.ColorCodeOrange("\n\nPurchased");
			}
			if (PlayerProfile.Instance.ActiveCampaign.MyGladiator.ArmorWearing == skin.UniqueAssetId || PlayerProfile.Instance.ActiveCampaign.MyGladiator.ShieldNetUsing == skin.UniqueAssetId || PlayerProfile.Instance.ActiveCampaign.MyGladiator.WeapongUsing == skin.UniqueAssetId)
			{
				TextMeshProUGUI component6 = this.TooltipText.GetComponent<TextMeshProUGUI>();
				component6.text += VillageBuilding.ColorCodeOrange(" & Equipped");
			}
		}
	}

	/// <summary>
	/// Backing field for Instance, set in Awake and cleared in OnDestroy.
	/// </summary>
	private static WeaponsArmorBuilding _instance;

	public GameObject[] AvailableInOrderWeaponAndArmor;

	public GameObject HeroArmorPrefab;

	/// <summary>
	/// The first child of this root is the grid container whose children each carry
	/// UIHeroArmorSlot. The purchase, paging and ownership code all read that child.
	/// </summary>
	public GameObject AllAvailableArmorUIRoot;

	public GameObject AllAvailableWeaponsUIRoot;

	public GameObject AllAvailableShieldsAndNetsUIRoot;

	public GameObject SelectWhatToShowUIRoot;

	/// <summary>
	/// Grid of armor-part slots. Each slot child needs the child 0 → child 1 (preview) and child 0
	/// → child 2 (active marker) structure used by the fill and icon code.
	/// </summary>
	public GameObject AllAvailableArmorSkinParts;

	/// <summary>
	/// The container whose children the selector navigates. Each activate coroutine repoints it,
	/// and PerformAction reads it on every input.
	/// </summary>
	private GameObject ActiveChildrenRoot;

	public GameObject RootUI_Categories;

	public GameObject RootUI_WeaponsArmorShields;

	/// <summary>
	/// Together with DistanceToPushPerItemChange and ActiveItemIndex, this sets the carousel offset
	/// computed in UpdateMovementOfCarousel.
	/// </summary>
	public float BaseCarouselX;

	public float DistanceToPushPerItemChange;

	public int ActiveItemIndex;

	public float MovementLeftRightSpeed;

	public float UnfocusedScale;

	public float FocusedScale;

	public float ScaleSpeed;

	public GameObject IconMoreUp;

	public GameObject IconMoreBottom;

	/// <summary>
	/// Inclusive maximum page index for the armor grid. The weapon and shield caps below work the
	/// same way.
	/// </summary>
	public int MaxArmorPages;

	public int MaxWeaponPages;

	public int MaxShieldPages;

	/// <summary>
	/// Each view sets Selector and SelectorRootCanvas from these fields before placing the
	/// selector.
	/// </summary>
	public GameObject SelectorForCategories;

	public GameObject SelectorForWeaponArmorShield;

	public GameObject SelectorContentRootForCategories;

	public GameObject SelectorContentRootForWeaponArmorShield;

	public GameObject SelectorContentRootForSubskinArmor;

	public GameObject ClothesRT;

	public GameObject GladiatorRT;

	public GameObject TitleText;

	/// <summary>
	/// Shared by all grids and clamped per grid by SetGenericPage. The up and down handlers add or
	/// subtract one from it.
	/// </summary>
	private int CurrentPageIndex;

	/// <summary>
	/// 0 is armor, 1 is shields, 2 is weapons, and the value always stays within 0..2.
	/// </summary>
	private int CurrentChapterSelectorIndex;

	/// <summary>
	/// The armor whose parts are being edited. It is set by an armor press or by a lookup of the
	/// worn armor, and read by the parts editor and the part-selection handler.
	/// </summary>
	private UIHeroArmorSlot ArmorSlotToUseSubskins;

	/// <summary>
	/// Fader snapshots of the list root and of the category root, filled once and reused for every
	/// fade of that root.
	/// </summary>
	private List<UIScreenFader.StoredUIObject> cachedWeaponArmorUI = new List<UIScreenFader.StoredUIObject>();

	private List<UIScreenFader.StoredUIObject> cachedCategories = new List<UIScreenFader.StoredUIObject>();

	/// <summary>
	/// Parallel to SubskinsGroupsViewing: entry i is the part shown in slot i, and the other list
	/// holds that part's group.
	/// </summary>
	private List<HeroGladiatorSubskin> SubskinsViewing = new List<HeroGladiatorSubskin>();

	private List<HeroGladiatorGroupSubskin> SubskinsGroupsViewing = new List<HeroGladiatorGroupSubskin>();
}
