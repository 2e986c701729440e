/*
 * Shows a line of overhead text and fades it in. Speak keeps it for 6 seconds and SpeakShort for
 * 4. Update counts the timer down and then starts the fade-out on the UIAlphaFader.
 */
using UnityEngine;
using TMPro;

public class OverheadTextClientObject : MonoBehaviour
{
    public TextMeshPro TextRef;
    float Timer;
    
    public void Speak(string text)
    {
        TextRef.text = text;
        Timer = 6f;

        GetComponent<UIAlphaFader>().State = UIAlphaFader.StateId.FadingToVisible;
    }

    public void SpeakShort(string text)
    {
        // Speak always sets the timer to 6, so the shorter time must be written after this call.
        Speak(text);
        // override default value
        Timer = 4f;
    }

    void Update()
    {
        Timer -= Time.deltaTime;

        if (Timer <= 0f)
        {
            var state = GetComponent<UIAlphaFader>().State;
            // Hidden is left out, so text that has finished fading out is not restarted. States
            // that are already fading out are simply set to FadingToHidden again.
            if (state == UIAlphaFader.StateId.Visible ||
                state == UIAlphaFader.StateId.FadingToVisible ||
                state == UIAlphaFader.StateId.FadingToHidden)
            {
                GetComponent<UIAlphaFader>().State = UIAlphaFader.StateId.FadingToHidden;
            }
            
        }

    }

}
