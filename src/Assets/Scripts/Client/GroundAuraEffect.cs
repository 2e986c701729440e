/*
 * Ground aura visual effect that fades in and out through a UIAlphaFader on the same object. Once
 * the fader reports Hidden, Update hands the object back to VisualEffectsManagement through
 * Recycle.
 */
using UnityEngine;
using UnityEngine.UI;

public class GroundAuraEffect : IVisualEffect
{
    public override void Play()
    {
        GetComponent<UIAlphaFader>().State = UIAlphaFader.StateId.FadingToVisible;
    }

    public override void Stop()
    {
        GetComponent<UIAlphaFader>().State = UIAlphaFader.StateId.FadingToHidden;
    }

    public override void FadeAndStop()
    {
        base.FadeAndStop();
        GetComponent<UIAlphaFader>().State = UIAlphaFader.StateId.FadingToHidden;
    }

    public void Update()
    {
        if (GetComponent<UIAlphaFader>().State == UIAlphaFader.StateId.Hidden)
        {
            VisualEffectsManagement.Instance.Recycle(gameObject);
        }
    }
}
