/// <summary>
/// Enum type for store categories; it declares no members.
/// </summary>
public enum StoreCategoryId
{
}
