/// <summary>
/// Serializable class for localized object identifiers, declared with no members.
/// </summary>
[System.Serializable]
public class LocalizedObjectId
{
}
