/*
 * Shows a floating text label that drifts and animates for LengthInSeconds and then goes back to
 * the effect pool. Play sets the text and draws a random horizontal drift rate and starting
 * height. It also applies the scale and alpha curves at their start values, so the first frame
 * looks right. Each Update reads both curves at the elapsed fraction of the run and applies them
 * to RootAnimation and to every AlphaObjects entry. It then moves RootAnimation by the accumulated
 * drift.
 */
using UnityEngine;
using TMPro;
using System;

public class TextVisualEffectClientObject : IVisualEffect
{
    public string Text;
    public float LengthInSeconds;

    public float Scale = 1f;

    float Timer;

    public float Gravity;

    public float MinVerticalOffset;

    public float MaxVerticalOffset = 0.15f;

    float RandomVerticalOffset;

    public float MinHorizontalGravity;
    public float MaxHorizontalGravity;

    float ChosenRandomHorizontalGravity;

    public TextMeshPro TextMeshRef;

    public GameObject RootAnimation;

    public AnimationCurve ScaleCurveOverTime;

    public AnimationCurve AlphaCurveOverTime;

    public GameObject[] AlphaObjects;

    /// <summary>
    /// Both are added to RootAnimation's local position each frame. Each grows by its gravity value
    /// times the elapsed time, so after t seconds it equals that value × t.
    /// </summary>
    float VerticalVelocity;
    float HorizontalVelocity;

    public override void Play()
    {
        Timer = LengthInSeconds;

        VerticalVelocity = 0f;
        HorizontalVelocity = 0f;

        TextMeshRef.text = Text;

        ChosenRandomHorizontalGravity = UnityEngine.Random.Range(MinHorizontalGravity, MaxHorizontalGravity);

        RandomVerticalOffset = UnityEngine.Random.Range(MinVerticalOffset, MaxVerticalOffset);

        // #####################################################################

        float totalScale = ScaleCurveOverTime.Evaluate(0f);

        RootAnimation.transform.localScale = new Vector3(totalScale,
            totalScale,
            totalScale);

        SetAlpha(AlphaCurveOverTime.Evaluate(0f));
        RootAnimation.transform.localPosition = new Vector3(0, RandomVerticalOffset, 0);
    }

    /// <summary>
    /// Keeps each object's colour and changes only its alpha. An entry may have a TextMeshPro, a
    /// DefaultMeshRenderer, both or neither.
    /// </summary>
    void SetAlpha(float alpha)
    {
        for (int i = 0; i < AlphaObjects.Length; ++i)
        {
            TextMeshPro textMesh = AlphaObjects[i].GetComponent<TextMeshPro>();

            if (textMesh != null)
            {
                Color target = textMesh.color;
                textMesh.color = new Vector4(target.r, target.g, target.b, alpha);
            }

            DefaultMeshRenderer defaultMeshRenderer = AlphaObjects[i].GetComponent<DefaultMeshRenderer>();

            if (defaultMeshRenderer != null)
            {
                defaultMeshRenderer.SetAlpha(alpha);
            }
        }
    }

    void Update()
    {
        // Progress runs from 0 at Play to 1 at the end. Example: a LengthInSeconds of 2 with 0.5
        // left on the Timer gives 1 − 0.25 = 0.75.
        float totalScale = ScaleCurveOverTime.Evaluate(1f - Timer / LengthInSeconds);

        RootAnimation.transform.localScale = new Vector3(totalScale,
            totalScale,
            totalScale);


        SetAlpha(AlphaCurveOverTime.Evaluate(1f - Timer / LengthInSeconds));

        VerticalVelocity += Gravity * Time.deltaTime;
        HorizontalVelocity += ChosenRandomHorizontalGravity * Time.deltaTime;

        RootAnimation.transform.localPosition = new Vector3(HorizontalVelocity,
            RandomVerticalOffset + VerticalVelocity, 0f);

        Timer -= Time.deltaTime;

        if (Timer <= 0)
        {
            // Without a manager instance, the object keeps running and its progress goes past 1.
            if (VisualEffectsManagement.Instance != null)
            {
                VisualEffectsManagement.Instance.Recycle(gameObject);
            }
        }
    }
}
