/// <summary>
/// Languages for text; English is the only value.
/// </summary>
public enum TextLanguageId
{
    English
}
