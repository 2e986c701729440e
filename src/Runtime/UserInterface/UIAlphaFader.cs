/*
 * Fades every supported graphic under a GameObject together by scaling each one's original alpha
 * with a shared factor, and switches the object on or off at the ends of the fade. Awake records
 * the alphas, the State setter applies the end states and activation, and Update moves Alpha with
 * unscaled time while a fading state is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

// Manages fading in and out of entire UI Screens without storing them in a queue. 
public class UIAlphaFader : MonoBehaviour
{
    /// <summary>
    /// One entry per supported component found; StoredAlpha is that component's alpha when it was
    /// cached, so a fade keeps relative transparency: stored 0.5 at factor 0.4 gives 0.2.
    /// </summary>
    private class StoredUIObject
    {
        public GameObject UIObject;
        public float StoredAlpha;

        /// <summary>
        /// Writes to every supported component on the object, not only the one the entry was made
        /// for, so when an object carries several, the entry applied last sets all of their alphas.
        /// </summary>
        public void SetAlpha(float alphaFactor)
        {
            var rawImage = UIObject.GetComponent<RawImage>();
            if(rawImage != null)
            {
                rawImage.color = new Color(rawImage.color.r, rawImage.color.g, rawImage.color.b, alphaFactor * StoredAlpha);
            }

            var image = UIObject.GetComponent<Image>();
            if(image != null)
            {
                image.color = new Color(image.color.r, image.color.g, image.color.b, alphaFactor * StoredAlpha);
            }

            var text = UIObject.GetComponent<Text>();
            if(text != null)
            {
                text.color = new Color(text.color.r, text.color.g, text.color.b, alphaFactor * StoredAlpha);
            }

            var tmpText = UIObject.GetComponent<TextMeshProUGUI>();
            if(tmpText != null)
            {
                tmpText.color = new Color(tmpText.color.r, tmpText.color.g, tmpText.color.b, alphaFactor * StoredAlpha);
            }

            var tmpText3D = UIObject.GetComponent<TextMeshPro>();
            if(tmpText3D != null)
            {
                tmpText3D.color = new Color(tmpText3D.color.r, tmpText3D.color.g, tmpText3D.color.b, alphaFactor * StoredAlpha);
            }

            var defaultMeshRenderer = UIObject.GetComponent<DefaultMeshRenderer>();
            if(defaultMeshRenderer != null)
            {
                defaultMeshRenderer.SetAlpha(alphaFactor * StoredAlpha);
            }
        }
    }

    public enum StateId
    {
        Visible,
        FadingToVisible,
        Hidden,
        FadingToHidden
    }

    private StateId _state;
    public StateId State
    {
        get { return _state; }
        set
        {
            _state = value;

            // Both fading states only make sure the object is active and leave Alpha where it is,
            // so a fade reversed midway continues from the current value.
            if(_state == StateId.Visible || _state == StateId.FadingToHidden || _state == StateId.FadingToVisible)
            {
                if(_state == StateId.Visible)
                {
                    Alpha = 1f;
                    SetAlpha(Alpha);
                }

                if(this.gameObject.activeSelf == false)
                {
                    this.gameObject.SetActive(true);
                }

            }
            else if(_state == StateId.Hidden)
            {
                Alpha = 0f;
                SetAlpha(Alpha);
                if(this.gameObject.activeSelf == true)
                {
                    // Deactivating the object also stops Update, so a hidden fader stays still
                    // until State is set again.
                    this.gameObject.SetActive(false);
                }
            }


            
        }
    }
    private List<StoredUIObject> CachedObjects = new List<StoredUIObject>();
    /// <summary>
    /// Current fade factor: 0 is fully transparent and 1 restores every stored alpha.
    /// </summary>
    private float Alpha = 1f;
    public float FadeToVisibleSpeed = 2f;
    public float FadeToHiddenSpeed = 2f;
    public StateId InitialState;

    void Awake()
    {
        CachedObjects.Clear();
        // Alphas must be cached before State is applied, because setting Hidden first writes zeros
        // that the cache would otherwise record.
        RecursiveFind(this.transform, CachedObjects);
        State = InitialState;
    }

    void SetAlpha(float alpha)
    {
        for(int i=0; i<CachedObjects.Count; ++i)
        {
            CachedObjects[i].SetAlpha(alpha);
        }
    }

    /// <summary>
    /// Walks depth-first, checking the given transform itself before its children.
    /// </summary>
    void RecursiveFind(Transform root, List<StoredUIObject> lista)
    {

        var rawTexture = root.GetComponent<RawImage>();
        if(rawTexture != null)
        {
            var temp = new StoredUIObject();
            temp.UIObject = rawTexture.gameObject;
            temp.StoredAlpha = rawTexture.color.a;
            lista.Add(temp);
        }
        var image = root.GetComponent<Image>();
        if(image != null)
        {
            var temp = new StoredUIObject();
            temp.UIObject = image.gameObject;
            temp.StoredAlpha = image.color.a;
            lista.Add(temp);
        }

        var text = root.GetComponent<Text>();
        if(text != null)
        {
            var temp = new StoredUIObject();
            temp.UIObject = text.gameObject;
            temp.StoredAlpha = text.color.a;
            lista.Add(temp);
        }

        var tmpText = root.GetComponent<TextMeshProUGUI>();
        if(tmpText != null)
        {
            var temp = new StoredUIObject();
            temp.UIObject = tmpText.gameObject;
            temp.StoredAlpha = tmpText.color.a;
            lista.Add(temp);
        }

        var tmpText3D = root.GetComponent<TextMeshPro>();
        if(tmpText3D != null)
        {
            var temp = new StoredUIObject();
            temp.UIObject = tmpText3D.gameObject;
            temp.StoredAlpha = tmpText3D.color.a;
            lista.Add(temp);
        }

        var defaultMeshRenderer = root.GetComponent<DefaultMeshRenderer>();
        if(defaultMeshRenderer != null)
        {
            var temp = new StoredUIObject();
            temp.UIObject = defaultMeshRenderer.gameObject;
            temp.StoredAlpha = defaultMeshRenderer.Color.a;
            lista.Add(temp);
        }

        for(int i=0; i<root.transform.childCount; ++i)
        {
            RecursiveFind(root.transform.GetChild(i), lista);
        }
    }


    void Update()
    {
        switch(State)
        {
            case StateId.FadingToHidden:
                // Unscaled time keeps the fade running when the time scale is zero; at speed 2, a
                // full fade from 1 lasts 0.5 seconds.
                Alpha -= Time.unscaledDeltaTime * FadeToHiddenSpeed;
                if(Alpha <= 0f)
                {
                    // Crossing zero hands over to the Hidden setter, which snaps alpha to exactly
                    // 0 and deactivates the object.
                    State = StateId.Hidden;
                }
                else
                {
                    SetAlpha(Alpha);
                }
                break;

            case StateId.FadingToVisible:
                Alpha += Time.unscaledDeltaTime * FadeToVisibleSpeed;
                if(Alpha >= 1 )
                {
                    // Reaching 1 switches to Visible, whose setter applies exactly 1 rather than
                    // the overshoot.
                    State = StateId.Visible;
                }
                else
                {
                    SetAlpha(Alpha);
                }
                break;

            default:
                break;
        }
    }
}
