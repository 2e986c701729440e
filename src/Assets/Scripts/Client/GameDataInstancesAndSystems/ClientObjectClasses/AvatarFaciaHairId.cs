/// <summary>
/// Declares no named values; only casts or the default 0 occur.
/// </summary>
public enum AvatarFaciaHairId
{
}
