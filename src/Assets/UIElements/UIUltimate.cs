/*
 * Drives the crowd favor bar and the ultimate ability indicator during an arena match. Start hides
 * the panel when there is no active campaign, the crowd is not unlocked, or the match's first wave
 * is a boss wave. Otherwise it picks the icon for the gladiator's ultimate ability. Each frame,
 * Update toggles the availability icon, colours and fills the bar from ArenaCrowndManager, and
 * picks a face from favor thresholds. Once the ultimate has been used and its timer has ended,
 * Update disables the component.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUltimate : SingletonMonoBehaviour<UIUltimate>
{
    public GameObject Icon;
    public GameObject InnerBar;
    public GameObject OutBar;
    public GameObject Root;
    public GameObject ChargesText;
    public Texture2D[] HappyFaces;
    public GameObject HappyFaceObject;
    public Color CrowdBarDefaultColor;
    public Color CrowdBarUltimateACtiveColor;

    public GameObject IsUltimateAvailableIcon;
    public Texture2D[] IconPerGodStatue;



    // Start is called before the first frame update
    void Start()
    {
        if(IsUltimatePossible())
        {
            Root.SetActive(true);
        }
        else
        {
            Root.SetActive(false);
            return;
        }

        // Icon 0 is the default, and two specific ultimate ability ids switch it to icon 1 or icon
        // 2.
        IsUltimateAvailableIcon.GetComponent<RawImage>().texture = IconPerGodStatue[0];
        if(SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.UltimateAbility == new AssetId(131866286411001163L))
        {
            IsUltimateAvailableIcon.GetComponent<RawImage>().texture = IconPerGodStatue[1];
            return;
        }
        if(SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.UltimateAbility == new AssetId(132070961801011540L))
        {
            IsUltimateAvailableIcon.GetComponent<RawImage>().texture = IconPerGodStatue[2];
            return;
        }


    }
    /// <summary>
    /// The null check on ActiveCampaign must come before IsCrowdUnlocked is called on it. Only the
    /// first wave of the active match is checked for being a boss wave.
    /// </summary>
    public bool IsUltimatePossible()
    {
        if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign == null)
            return false;

        if (!SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.IsCrowdUnlocked())
            return false;

        if (SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves[0].IsBossWave == true)
            return false;

        return true;
    }
    // Update is called once per frame
    void Update()
    {
        if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign == null)
            return;
        if (!SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.IsCrowdUnlocked())
            return;

        if(SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter != null)
        {
            // The icon is hidden when the ultimate has already been used or the gladiator has no
            // ultimate ability (AssetId.Nill).
            if (SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<AlsaRa.Server.Creature>().UsedUltimate || SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.UltimateAbility == AssetId.Nill)
            {
                IsUltimateAvailableIcon.SetActive(false);
            }
            else {
                IsUltimateAvailableIcon.SetActive(true);
            }

            if(SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<AlsaRa.Server.Creature>().UsedUltimate)
            {
                // After the ultimate is used, the panel stays up while its timer runs. Once the
                // timer has no value, the component disables itself and hides Root, and Update
                // stops running.
                if(!SingletonMonoBehaviour<ArenaCrowndManager>.Instance.IsUltimateActiveTimer.HasValue)
                {
                    this.enabled = false;
                    Root.SetActive(false);
                    
                     
                }
            }
        }
        

        Color color;
        if(SingletonMonoBehaviour<ArenaCrowndManager>.Instance.IsUltimateActiveTimer.HasValue)
        {
               color = CrowdBarUltimateACtiveColor;
        }
        else
        { 
        color = CrowdBarDefaultColor;
        }
        // The image's current alpha is kept so that only the hue changes between the default and
        // active colours.
        color.a = InnerBar.GetComponent<Image>().color.a;
        InnerBar.GetComponent<Image>().color = color;
        // The fill treats CrowndFavorUpdater as a 0–100 value, so 50 gives a half-filled bar. The
        // face below uses CrowndFavor instead.
        InnerBar.GetComponent<Image>().fillAmount = SingletonMonoBehaviour<ArenaCrowndManager>.Instance.CrowndFavorUpdater / 100f;



        // The thresholds are checked in ascending order and each later one overrides the earlier,
        // so favor 20 gives face 0, 50 gives face 1, 80 gives face 2, and 100 or more gives face
        // 3. Exactly 30 stays on face 0, and exactly 65 stays on face 1.
        HappyFaceObject.GetComponent<RawImage>().texture = HappyFaces[0];
        if (SingletonMonoBehaviour<ArenaCrowndManager>.Instance.CrowndFavor > 30)
        {
            HappyFaceObject.GetComponent<RawImage>().texture = HappyFaces[1];
        }
        if (SingletonMonoBehaviour<ArenaCrowndManager>.Instance.CrowndFavor > 65)
        {
            HappyFaceObject.GetComponent<RawImage>().texture = HappyFaces[2];
        }
        if (SingletonMonoBehaviour<ArenaCrowndManager>.Instance.CrowndFavor >= 100)
        {
            HappyFaceObject.GetComponent<RawImage>().texture = HappyFaces[3];
        }
    }
}
