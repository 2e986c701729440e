/// <summary>
/// Enum type that identifies equipment slots; it declares no members.
/// </summary>
public enum EquipmentSlotId
{
}
