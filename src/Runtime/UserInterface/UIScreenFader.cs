/*
 * Plays scale-and-alpha transitions on UI screen hierarchies through a singleton, using two
 * independent channels. One channel scales between UIStartScale and 1 using StoredRootUIScreen and
 * FadeInOutStoreObjects; the inside channel scales between UIInnerScale and 1 using
 * FadeInsideInOutRootScreen and FadeInsideInOutStoredObjects. A Prepare method must run first to
 * record the root and its graphics' original alphas. A Fade method then starts a coroutine that
 * waits two frames, interpolates alpha and scale over 1/speed unscaled seconds, and snaps to the
 * exact end values, raising its own flag throughout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

// Manages fading in and out of entire UI Screens without storing them in a queue. 
public class UIScreenFader : SingletonMonoBehaviour<UIScreenFader>
{
    /// <summary>
    /// Pairs an object with the alphas its graphic and its Shadow had when recorded; ShadowAlpha is
    /// 0 when the object had no Shadow.
    /// </summary>
    public class StoredUIObject
    {
        public GameObject UIObject;
        public float StoredAlpha;
        public float ShadowAlpha;

        /// <summary>
        /// Each supported component's alpha becomes the factor times its recorded value, so factor
        /// 1 restores the recorded look and 0 hides it. Every supported component on the object is
        /// written, whichever one the entry was made for.
        /// </summary>
        public void SetAlpha(float alphaFactor)
        {
            var shadow = UIObject.GetComponent<Shadow>();
            if(shadow != null)
            {
                shadow.effectColor = new Color(shadow.effectColor.r, shadow.effectColor.g, shadow.effectColor.b, alphaFactor * ShadowAlpha);
            }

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
        }
    }

    public bool IsFadingFromBigToNormal { get; private set; }
    public bool IsFadingFromNormalToBig { get; private set; }
    public bool IsFadingFromNormalToSmall { get; private set; }
    public bool IsFadingFromSmallToNormal { get; private set; }
    public bool IsPerformingAnyKindOfFade() { return IsFadingFromBigToNormal || IsFadingFromNormalToBig || IsFadingFromNormalToSmall || IsFadingFromSmallToNormal; }

    private GameObject StoredRootUIScreen;
    private GameObject FadeInsideInOutRootScreen;
    public List<StoredUIObject> FadeInOutStoreObjects = new List<StoredUIObject>();
    public List<StoredUIObject> FadeInsideInOutStoredObjects = new List<StoredUIObject>();


    /// <summary>
    /// UIInnerScale is the end scale of the inside channel and UIStartScale that of the other
    /// channel; each channel's other end is always 1.
    /// </summary>
    public float UIInnerScale;
    public float UIStartScale;

    // Fade IN is from BIG to NORMAL. The Alpha goes from ZERO to ONE.
    public InterpolationTypeId InterpolationStyleFadeIn;
    public InterpolationTypeId InterpolationStyleFadeOut;
    public InterpolationTypeId InterpolationStyleInsideFadeIn;
    public InterpolationTypeId InterpolationStyleInsideFadeOut;

    public float FadeInSpeed;           // from zero to one
    public float FadeOutSpeed;          // from one to zero
    public float FadeInsideInSpeed;     // from one to zero, shrink
    public float FadeInsideOutSpeed;    // from zero to one, enlarge.





    /// <summary>
    /// Appends to the caller's list without clearing it, capturing current alphas so they can later
    /// be passed to a Prepare method, for example while the screen is still fully visible.
    /// </summary>
    public void GetStateOfObjectsNow(GameObject rootUIScreen, List<StoredUIObject> cachedUIObjects)
    {
        RecursiveFind(rootUIScreen.transform, cachedUIObjects);
    }

    // set all graphic element transparencies to zero and the UI Screen root scale to UIStartScale.
    public void PrepareToFadeFromBigToNormal(GameObject rootUIScreen, List<StoredUIObject> cachedUIObjects = null)
    {
        StoredRootUIScreen = rootUIScreen;
        FadeInOutStoreObjects.Clear();

        // Without a cached list, alphas are read from the graphics now, so calling this while they
        // are already faded records those faded values, and the fade-in ends at them.
        if(cachedUIObjects == null)
        {
            RecursiveFind(rootUIScreen.transform, FadeInOutStoreObjects);
        }
        else
        {
            // The cached entries are shared references, not copies, so the caller's list and this
            // one point at the same records.
            FadeInOutStoreObjects.AddRange(cachedUIObjects);
        }

        for(int i=0; i<FadeInOutStoreObjects.Count; ++i)
        {
            // Zero alpha and the start scale are applied at once, so the screen does not show at
            // full size and opacity during the two frames the coroutine waits.
            FadeInOutStoreObjects[i].SetAlpha(0f);
        }

        rootUIScreen.transform.localScale = new Vector3(UIStartScale, UIStartScale, 1f);
    }

    /// <summary>
    /// Records targets only; the screen keeps its current look until FadeFromNormalToBig starts.
    /// </summary>
    public void PrepareToFadeFromNormalToBig(GameObject rootUIScreen, List<StoredUIObject> cachedUIObjects = null)
    {
        StoredRootUIScreen = rootUIScreen;
        FadeInOutStoreObjects.Clear();

        if(cachedUIObjects == null)
        {
            RecursiveFind(rootUIScreen.transform, FadeInOutStoreObjects);
        }
        else
        {
            FadeInOutStoreObjects.AddRange(cachedUIObjects);
        }
    }

    /// <summary>
    /// Only the root's descendants are recorded, never the root itself. Each child's subtree is
    /// added before the child, and a child with several supported components yields one entry per
    /// component.
    /// </summary>
    void RecursiveFind(Transform root, List<StoredUIObject> lista)
    {
        for(int i=0; i<root.transform.childCount; ++i)
        {
            RecursiveFind(root.transform.GetChild(i), lista);
            
            float shadowAlpha = 0f;
            var shadow = root.transform.GetChild(i).GetComponent<Shadow>();
            if(shadow != null)
            {
                shadowAlpha = shadow.effectColor.a;
            }

            var rawImage = root.transform.GetChild(i).GetComponent<RawImage>();
            if(rawImage != null)
            {
                lista.Add(new StoredUIObject(){UIObject = rawImage.gameObject, StoredAlpha = rawImage.color.a, ShadowAlpha = shadowAlpha});
            }

            var image = root.transform.GetChild(i).GetComponent<Image>();
            if(image != null)
            {
                lista.Add(new StoredUIObject(){UIObject = image.gameObject, StoredAlpha = image.color.a, ShadowAlpha = shadowAlpha});
            }

            var text = root.transform.GetChild(i).GetComponent<Text>();
            if(text != null)
            {
                lista.Add(new StoredUIObject(){UIObject = text.gameObject, StoredAlpha = text.color.a, ShadowAlpha = shadowAlpha});
            }

            var tmpText = root.transform.GetChild(i).GetComponent<TextMeshProUGUI>();
            if(tmpText != null)
            {
                lista.Add(new StoredUIObject(){UIObject = tmpText.gameObject, StoredAlpha = tmpText.color.a, ShadowAlpha = shadowAlpha});
            }
        }
    }

    /// <summary>
    /// Sets up the inside channel for either direction without changing any alpha or scale, so the
    /// start values come from whatever the screen already shows.
    /// </summary>
    public void PrepareToFadeFromNormalToSmallOrSmallToNormal(GameObject rootUIScreen, List<StoredUIObject> cachedUIObjects = null)
    {
        FadeInsideInOutRootScreen = rootUIScreen;
        FadeInsideInOutStoredObjects.Clear();

        if(cachedUIObjects == null)
        {
            RecursiveFind(rootUIScreen.transform, FadeInsideInOutStoredObjects);
        }
        else
        {
            FadeInsideInOutStoredObjects.AddRange(cachedUIObjects);
        }
    }

    public void FadeFromNormalToSmall()
    {
        StartCoroutine(MakeFadeInsideIn());
    }

    IEnumerator MakeFadeInsideIn()
    {
        IsFadingFromNormalToSmall = true;
        yield return null;
        yield return null;
        float timeStarted = Mathf.Max(0f, Time.unscaledTime);
        // At speed 2 the loop runs for 0.5 seconds; a speed of 0 makes the length infinite, and
        // the loop never exits.
        float timeLength = 1f/FadeInsideInSpeed;

        while(Time.unscaledTime - timeStarted < timeLength)
        {
            // Interpolations.GetValue receives the start time and length rather than a progress
            // value. Its result is applied to every recorded object and, for scale, to both X and
            // Y, while Z stays 1.
            float alpha = Interpolations.GetValue(1f, 0f, InterpolationStyleInsideFadeIn, timeStarted, timeLength );
            for(int i=0; i<FadeInsideInOutStoredObjects.Count; ++i)
            {
                FadeInsideInOutStoredObjects[i].SetAlpha(alpha);
            }

            float scale = Interpolations.GetValue(1f, UIInnerScale, InterpolationStyleInsideFadeIn, timeStarted, timeLength);
            FadeInsideInOutRootScreen.transform.localScale = new Vector3(scale, scale, 1f);

            yield return null;
        }

        // After the loop, the exact end values are applied, since the last frame inside it stops
        // short of the full length.
        for(int i=0; i<FadeInsideInOutStoredObjects.Count; ++i)
        {
            FadeInsideInOutStoredObjects[i].SetAlpha(0f);
        }

        FadeInsideInOutRootScreen.transform.localScale = new Vector3(UIInnerScale, UIInnerScale, 1f);

        // The flag drops only after the end values are written, so a caller polling it sees the
        // final state once it is false.
        IsFadingFromNormalToSmall = false;
    }

    public void FadeFromSmallToNormal()
    {
        StartCoroutine(MakeFadeOutInside());
    }

    /// <summary>
    /// Mirrors MakeFadeInsideIn: alpha goes from 0 to 1 and scale from UIInnerScale to 1, ending at
    /// alpha 1 and scale 1.
    /// </summary>
    IEnumerator MakeFadeOutInside()
    {
        IsFadingFromSmallToNormal = true;
        yield return null;
        yield return null;
        float timeStarted = Mathf.Max(0f, Time.unscaledTime);
        float timeLength = 1f/FadeInsideOutSpeed;

        while(Time.unscaledTime - timeStarted < timeLength)
        {
            float alpha = Interpolations.GetValue(0f, 1f, InterpolationStyleInsideFadeOut, timeStarted, timeLength);
            for(int i=0; i<FadeInsideInOutStoredObjects.Count; ++i)
            {
                FadeInsideInOutStoredObjects[i].SetAlpha(alpha);
            }

            float scale = Interpolations.GetValue(UIInnerScale, 1f, InterpolationStyleInsideFadeOut, timeStarted, timeLength);
            FadeInsideInOutRootScreen.transform.localScale = new Vector3(scale, scale, 1f);

            yield return null;
        }

        for(int i=0; i<FadeInsideInOutStoredObjects.Count; ++i)
        {
            FadeInsideInOutStoredObjects[i].SetAlpha(1f);
        }

        FadeInsideInOutRootScreen.transform.localScale = new Vector3(1f, 1f, 1f);

        IsFadingFromSmallToNormal = false;
    }

    // It requires some frames to finish the fade.
    public void FadeFromBigToNormal()
    {
        StartCoroutine(MakeFadeIn());
    }

    /// <summary>
    /// Big-to-normal: alpha goes from 0 to 1 and scale from UIStartScale to 1. It relies on
    /// PrepareToFadeFromBigToNormal having set StoredRootUIScreen and the object list.
    /// </summary>
    IEnumerator MakeFadeIn()
    {
        IsFadingFromBigToNormal = true;
        yield return null;
        yield return null;

        float timeStarted = Mathf.Max(0f, Time.unscaledTime);
        float timeLength = 1f/FadeInSpeed;

        while(Time.unscaledTime - timeStarted < timeLength)
        {
            float alpha = Interpolations.GetValue(0f, 1f, InterpolationStyleFadeIn, timeStarted, timeLength );
            for(int i=0; i<FadeInOutStoreObjects.Count; ++i)
            {
                FadeInOutStoreObjects[i].SetAlpha(alpha);
            }

            float scale = Interpolations.GetValue( UIStartScale, 1f, InterpolationStyleFadeIn, timeStarted, timeLength);
            StoredRootUIScreen.transform.localScale = new Vector3(scale, scale, 1f);

            yield return null;
        }

        for(int i=0; i<FadeInOutStoreObjects.Count; ++i)
        {
            FadeInOutStoreObjects[i].SetAlpha(1f);
        }

        StoredRootUIScreen.transform.localScale = new Vector3(1f, 1f, 1f);

        IsFadingFromBigToNormal = false;
    }


    // It requires some frames to finish the fade.
    public void FadeFromNormalToBig()
    {
        StartCoroutine(MakeFadeOut());
    }

    /// <summary>
    /// Normal-to-big: alpha goes from 1 to 0 and scale from 1 to UIStartScale, ending fully
    /// transparent at that scale; the screen stays active, as nothing here disables it.
    /// </summary>
    IEnumerator MakeFadeOut()
    {
        IsFadingFromNormalToBig = true;
        yield return null;
        yield return null;

        float timeStarted = Mathf.Max(0f, Time.unscaledTime);
        float timeLength = 1f/FadeOutSpeed;

        while(Time.unscaledTime - timeStarted < timeLength)
        {
            float alpha = Interpolations.GetValue(1f, 0f, InterpolationStyleFadeOut, timeStarted, timeLength);
            for(int i=0; i<FadeInOutStoreObjects.Count; ++i)
            {
                FadeInOutStoreObjects[i].SetAlpha(alpha);
            }

            float scale = Interpolations.GetValue(1f, UIStartScale, InterpolationStyleFadeOut, timeStarted, timeLength);
            StoredRootUIScreen.transform.localScale = new Vector3(scale, scale, 1f);

            yield return null;
        }

        for(int i=0; i<FadeInOutStoreObjects.Count; ++i)
        {
            FadeInOutStoreObjects[i].SetAlpha(0f);
        }

        StoredRootUIScreen.transform.localScale = new Vector3(UIStartScale, UIStartScale, 1f);

        IsFadingFromNormalToBig = false;        
    }

}
