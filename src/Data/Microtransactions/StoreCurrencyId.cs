/// <summary>
/// Enum type for store currencies; it declares no members.
/// </summary>
public enum StoreCurrencyId
{
}
