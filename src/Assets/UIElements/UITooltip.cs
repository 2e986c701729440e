/*
 * Shows one tooltip panel for a world object. Show builds a single rich-text string from the
 * object's basic description, the tooltip lines of its attached scripts, optional caller text, and
 * weapon or ability stats. It writes that string into the description text and records the
 * object's GameObject. Update then resizes the panel every frame so its height follows the
 * rendered text. AddTooltipDescription appends to whatever Show wrote, so it takes effect only
 * when called after Show for the same object.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UITooltip : SingletonMonoBehaviour<UITooltip>
{
    public GameObject TooltipRoot;
    public GameObject TooltipDescription;
    public GameObject UseButton;
    public GameObject EquipButton;
    public GameObject UnEquipButton;
    public GameObject DropButton;
    public GameObject CloseButton;
    public GameObject MemorizeButton;
    public GameObject CraftButton;

    /// <summary>
    /// GameObject of the object most recently passed to Show.
    /// </summary>
    GameObject SelectedItem;

    /// <summary>
    /// Show calls this before each display so that buttons set up for a previous object do not stay
    /// visible.
    /// </summary>
    void HideAllButtons()
    {
        UseButton.SetActive(false);
        UnEquipButton.SetActive(false);
        EquipButton.SetActive(false);
        UnEquipButton.SetActive(false);
        DropButton.SetActive(false);
        MemorizeButton.SetActive(false);
        CraftButton.SetActive(false);
    }

    void Update()
    {
        // The panel height is the rendered text height plus 40 units of padding, so text 200 units
        // tall gives a panel 240 high; the width is left unchanged.
        float heightFromText = TooltipDescription.GetComponent<TextMeshProUGUI>().bounds.size.y+40;
        RectTransform rect = TooltipRoot.transform.GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, heightFromText);
    }

    private string GetTitleFormatedText(string title)
    {
        // The title is bold at 140% size, and the trailing size tag restores normal size for the
        // description that follows in the same string.
        return string.Format("<size=140%><b>{0}</b><size=100%>", title);
    }
    public void AddTooltipDescription(string text)
    {
        TextMeshProUGUI textTmpro = TooltipDescription.GetComponent<TextMeshProUGUI>();
        // This appends rather than replaces, so repeated calls add up until the next Show
        // overwrites the whole text.
        textTmpro.text += text;
    }

    /// <summary>
    /// Puts each attached script's non-empty tooltip on its own line, each ending in a newline, and
    /// returns an empty string when no script contributes one.
    /// </summary>
    private string GetScriptTooltips(WorldObjectData dataObject)
    {
        string text = string.Empty;
        foreach (BaseScriptData script in dataObject.GetComponents<BaseScriptData>())
        {
            string tooltipForThisScript = script.GetTooltipDescription();
            if (!string.IsNullOrEmpty(tooltipForThisScript))
                text += tooltipForThisScript + "\n";
        }
        return text;
    }
    public void Show(WorldObjectData data, bool showCraftingMaterials, string additionalAfterDescriptionText)
    {
        TooltipRoot.SetActive(true);
        HideAllButtons();
        string descriptionMainText = data.BasicDescription;
        string itemName=data.DisplayName;
        string text2 = GetScriptTooltips(data);
        if (!string.IsNullOrEmpty(text2))
        {
            // This newline separates the script lines from the basic description; the script text
            // already ends with its own newline.
            descriptionMainText += "\n"+ text2;
        }
        if (!string.IsNullOrEmpty(additionalAfterDescriptionText))
        {
            // No separator is added here, so callers must include their own leading newline if
            // they want one.
            descriptionMainText += additionalAfterDescriptionText;
        }

        var itemData = data.GetComponent<ItemData>();
        var abilityData = data.GetComponent<AbilityData>();
        var weaponData = data.GetComponent<WeaponItemData>();
        
        // Weapon stats follow a "--" divider line, and damage is shown as a min-max range such as
        // "3-7".
        if (weaponData != null)
        {
            descriptionMainText += "\n--";
            descriptionMainText += $"\nDamage per hit: {weaponData.MinDamage}-{weaponData.MaxDamage}";
            descriptionMainText += $"\nDamage type: {weaponData.DamageTypeId}";
            descriptionMainText += $"\nType: {weaponData.AttackTypeId}";


        }

        if (abilityData != null)
        {
            descriptionMainText += "\n--";
            // Cast methods not listed here add only the divider line.
            switch (abilityData.CastMethod)
            {
                case SuperAbilityCastMethodId.AcquireTargetCreature:
                    descriptionMainText += $"\nTarget: Creature";
                break;
                case SuperAbilityCastMethodId.AcquireTargetLocation:
                    descriptionMainText += $"\nTarget: Ground";
                break;
                case SuperAbilityCastMethodId.NoTarget:
                    descriptionMainText += $"\nTarget: None";
                break;
                case SuperAbilityCastMethodId.Passive:
                    descriptionMainText += $"\nPassive\n";
                    break;
            }
        }

        // Assigning the text replaces any earlier AddTooltipDescription content, which is why
        // appended text must come after Show.
        TooltipDescription.GetComponent<TextMeshProUGUI>().text = $"{GetTitleFormatedText(itemName)}\n{descriptionMainText}";
      

        SelectedItem = data.gameObject;
       
    }

    public void OnClose()
    {
        TooltipRoot.SetActive(false);
    }
}
