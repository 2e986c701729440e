/// <summary>
/// Identifiers for user-interface sounds: selector move, accept, and error.
/// </summary>
public enum SoundFxId
{
    UISelectorMove,
    UISelectorAccept,
    UIError
}
