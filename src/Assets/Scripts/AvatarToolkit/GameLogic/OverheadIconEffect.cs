/*
 * An overhead icon that fades in on Play and fades out on FadeAndStop. Update watches the
 * UIAlphaFader and recycles the effect once it reports Hidden.
 */
using UnityEngine;

public class OverheadIconEffect : IVisualEffect
{
    public override void Play()
    {
        GetComponent<UIAlphaFader>().State = UIAlphaFader.StateId.FadingToVisible;
    }

    public override void Stop()
    {
        // The base Stop recycles the object first, and the fader is then forced straight to Hidden
        // with no fade.
        base.Stop();
        GetComponent<UIAlphaFader>().State = UIAlphaFader.StateId.Hidden;
    }

    public override void FadeAndStop()
    {
        base.FadeAndStop();
        GetComponent<UIAlphaFader>().State = UIAlphaFader.StateId.FadingToHidden;
    }

    void Update()
    {
        if (GetComponent<UIAlphaFader>().State == UIAlphaFader.StateId.Hidden)
        {
            Stop();
        }
    }
}
