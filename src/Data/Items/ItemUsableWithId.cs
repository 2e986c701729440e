/// <summary>
/// What an item can be used with; Nothing is the only value.
/// </summary>
public enum ItemUsableWithId
{
  Nothing
}
