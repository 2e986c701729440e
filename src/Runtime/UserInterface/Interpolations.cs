/*
 * Eases a value toward a target over time, measured from a start time on the unscaled clock, so
 * time scale does not slow it. GetValue turns elapsed time into progress t, clamps it, and maps it
 * through the chosen curve. The vector overloads ease each axis separately with the same curve.
 */
using UnityEngine;

public static class Interpolations
{
    const float BackOvershoot = 1.70158f;

    public static float GetValue(float from, float to, InterpolationTypeId type, float startTime, float duration)
    {
        // Zero or negative duration jumps straight to the end. For example, start 2 s, duration
        // 0.5 s and now 2.25 s give t = 0.5, which SineEaseInOut maps to 0.5.
        float t = duration > 0f ? (Time.unscaledTime - startTime) / duration : 1f;
        if (t >= 1f)
        {
            return to;
        }
        if (t < 0f)
        {
            t = 0f;
        }
        // Back curves can leave the range 0 to 1, so the result may overshoot. For example,
        // BackEaseIn at t = 0.5 gives about -0.088, slightly past from.
        return from + (to - from) * Ease(type, t);
    }

    public static Vector2 GetValue(Vector2 from, Vector2 to, InterpolationTypeId type, float startTime, float duration)
    {
        return new Vector2(GetValue(from.x, to.x, type, startTime, duration), GetValue(from.y, to.y, type, startTime, duration));
    }

    public static Vector3 GetValue(Vector3 from, Vector3 to, InterpolationTypeId type, float startTime, float duration)
    {
        return new Vector3(GetValue(from.x, to.x, type, startTime, duration), GetValue(from.y, to.y, type, startTime, duration), GetValue(from.z, to.z, type, startTime, duration));
    }

    static float Ease(InterpolationTypeId type, float t)
    {
        switch (type)
        {
            case InterpolationTypeId.SineEaseInOut:
                return -0.5f * (System.MathF.Cos(System.MathF.PI * t) - 1f);
            case InterpolationTypeId.SineEaseOut:
                return System.MathF.Sin(t * System.MathF.PI * 0.5f);
            case InterpolationTypeId.BackEaseIn:
                return t * t * ((BackOvershoot + 1f) * t - BackOvershoot);
            case InterpolationTypeId.BackEaseOut:
                t -= 1f;
                return t * t * ((BackOvershoot + 1f) * t + BackOvershoot) + 1f;
            case InterpolationTypeId.ExpotentialEaseIn:
                // Returns exactly 0 at t = 0; the formula alone would give 2^-10, about 0.001.
                return t == 0f ? 0f : System.MathF.Pow(2f, 10f * (t - 1f));
            case InterpolationTypeId.ExpotentialEaseOut:
                // Near t = 1 this reaches only about 0.999, but GetValue already returns to once t
                // reaches 1.
                return 1f - System.MathF.Pow(2f, -10f * t);
        }
        // Unlisted types fall back to linear progress.
        return t;
    }
}
