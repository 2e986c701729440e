/// <summary>
/// Damage categories a creature's attacks can deal: physical, magic or divine.
/// </summary>
public enum DamageType
{
    Physical,
    Magic,
    Divine
}
