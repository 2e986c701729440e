/*
 * Fades a full-screen Image's alpha between 0 and 1 over about one second, then runs a callback.
 * ToBlack and ToClear set the start alpha, store the callback and start the Fade coroutine, which
 * picks the callback by its target alpha.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FadeScreen : SingletonMonoBehaviour<FadeScreen>
{
    public Image Image;
    private Action OnTurnedBlack;
    private Action OnTurnedClear;

    public void ToBlack(Action callback)
    {
        Image.color = new Color(Image.color.r, Image.color.g, Image.color.b, 0);
        OnTurnedBlack = callback;
        Image.gameObject.SetActive(true);
        StartCoroutine(Fade(0, 1));
    }

    public void ToClear(Action callback)
    {
        Image.color = new Color(Image.color.r, Image.color.g, Image.color.b, 1);
        OnTurnedClear = callback;
        Image.gameObject.SetActive(true);
        StartCoroutine(Fade(1, 0));
    }

    private IEnumerator Fade(float from, float to)
    {
        float time = 0;
        while (time < 1)
        {
            time += Time.deltaTime;
            if (time >= 1)
            {
                // Clamping makes the last frame land exactly on the target, e.g. 0.98 plus a 0.05
                // frame becomes 1.
                time = 1;
            }
            float a = Mathf.Lerp(from, to, time);
            Image.color = new Color(Image.color.r, Image.color.g, Image.color.b, a);
            yield return null;
        }

        if (to == 0)
        {
            if (OnTurnedClear != null)
                OnTurnedClear();
            // Only a fade to clear hides the image, so after ToBlack it stays up and covers the
            // screen.
            Image.gameObject.SetActive(false);
        }
        else
        {
            if (OnTurnedBlack != null)
                OnTurnedBlack();
        }
    }
}
