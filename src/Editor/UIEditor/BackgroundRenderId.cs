/// <summary>
/// Background render modes; Color is the only one.
/// </summary>
public enum BackgroundRenderId
{
    Color
}
