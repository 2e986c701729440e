/// <summary>
/// Marked serializable so Unity can show and save fields of this type.
/// </summary>
[System.Serializable]
public class LocalizedPropertyString
{
}
