/// <summary>
/// Selects which attack sound set a creature uses: shared or generic animal.
/// </summary>
public enum AttackAudioTypeSoundId
{
    Shared,
    GenericAnimal
}
