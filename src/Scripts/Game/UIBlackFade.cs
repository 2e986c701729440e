/*
 * Fades a full-screen black image in and out on the unscaled clock, with at most one fade
 * coroutine running. Each new request stops the running fade and starts from whatever alpha the
 * image has; a stopped fade's onDone never runs. The white overlay's alpha is set directly with no
 * animation.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// The full screen black that covers scene changes; ManualWhiteImage is a second overlay that callers drive by hand.
public class UIBlackFade : SingletonMonoBehaviour<UIBlackFade>
{
    public GameObject BlackImage;
    public GameObject ManualWhiteImage;

    public float FadeInLength = 0.5f;
    public float FadeOutLength = 0.5f;

    public bool IsFadingIn { get; private set; }
    public bool IsFadingOut { get; private set; }

    /// <summary>
    /// The running fade, kept so that a new request can stop it; null when no fade is running.
    /// </summary>
    private Coroutine ActiveFade;

    public void StartFullBlack()
    {
        // Cancels any fade in progress before snapping to opaque, so no fade can overwrite the
        // alpha afterward.
        StopActiveFade();
        BlackImage.SetActive(true);
        SetAlpha(BlackImage, 1f);
    }

    public void Show(Action onDone = null)
    {
        StopActiveFade();
        IsFadingIn = true;
        // For example, after an interrupted Hide left the alpha at 0.4, this eases from 0.4 to 1
        // over the full FadeInLength.
        ActiveFade = StartCoroutine(Fade(1f, FadeInLength, onDone));
    }

    public void Hide(Action onDone = null)
    {
        StopActiveFade();
        IsFadingOut = true;
        ActiveFade = StartCoroutine(Fade(0f, FadeOutLength, onDone));
    }

    public void SetAlphaOfWhiteImage(float alpha)
    {
        SetAlpha(ManualWhiteImage, alpha);
    }

    private void StopActiveFade()
    {
        if (ActiveFade != null)
        {
            StopCoroutine(ActiveFade);
            ActiveFade = null;
        }
        // Both flags are cleared here so a replaced fade leaves no stale flag behind.
        IsFadingIn = false;
        IsFadingOut = false;
    }

    private IEnumerator Fade(float to, float length, Action onDone)
    {
        // The image is activated first so a fade out of the hidden state is visible.
        BlackImage.SetActive(true);
        float from = BlackImage.GetComponent<Image>().color.a;
        float timeStarted = Time.unscaledTime;

        while (Time.unscaledTime - timeStarted < length)
        {
            // Interpolations reads Time.unscaledTime itself, the same clock this loop uses.
            SetAlpha(BlackImage, Interpolations.GetValue(from, to, InterpolationTypeId.SineEaseInOut, timeStarted, length));
            yield return null;
        }

        // The last frame inside the loop may stop short of the target, so the exact end alpha is
        // written here. A zero length skips the loop and lands here at once.
        SetAlpha(BlackImage, to);
        if (to == 0f)
        {
            // Only a fade to fully transparent deactivates the image.
            BlackImage.SetActive(false);
        }

        // State is cleared before onDone, so a callback that starts a new fade keeps its own
        // coroutine handle and flags instead of having them wiped.
        ActiveFade = null;
        IsFadingIn = false;
        IsFadingOut = false;
        if (onDone != null)
        {
            onDone();
        }
    }

    private static void SetAlpha(GameObject imageObject, float alpha)
    {
        Image image = imageObject.GetComponent<Image>();
        Color color = image.color;
        color.a = alpha;
        image.color = color;
    }
}
