/// <summary>
/// Easing curves that Interpolations can apply: sine, back and exponential, in and out.
/// </summary>
public enum InterpolationTypeId
{
    SineEaseInOut,
    SineEaseOut,
    BackEaseIn,
    BackEaseOut,
    ExpotentialEaseIn,
    ExpotentialEaseOut
}
