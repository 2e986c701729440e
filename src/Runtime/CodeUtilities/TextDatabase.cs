/*
 * Stores localized text entries and per-language font swaps as a ScriptableObject asset, and a
 * singleton pairs such a database with an active language. Each entry holds a list of language and
 * text pairs that its two methods search from the start.
 */
using System.Collections.Generic;
using UnityEngine;



public class TextDatabase : ScriptableObject
{
    [System.Serializable]
    public class LanguageTextData
    {
        public TextLanguageId Language;
        public string Text;
    }

    [System.Serializable]
    public class LanguageFontOvverideData
    {
        public TextLanguageId Language;
        public Font FontToOvveride;
        public Font FontToUse;
        public TMPro.TMP_FontAsset TMPFontToOvveride;
        public TMPro.TMP_FontAsset TMPFontToUse;
    }

    [System.Serializable]
    public class TextEntryData
    {
        public LocalizedObjectId AutoId;
        public string Group;
        /// <summary>
        /// New entries start with one English pair holding an empty string.
        /// </summary>
        public List<LanguageTextData> LanguageText = new List<LanguageTextData>(new LanguageTextData[1]{new LanguageTextData(){Language = TextLanguageId.English, Text = string.Empty }});

        public string GetTextForLanguage(TextLanguageId id)
        {
            for(int i=0; i<LanguageText.Count; ++i)
            {
                if(LanguageText[i].Language == id)
                    return LanguageText[i].Text;
            }

            // The first matching pair's text is returned; null means the language has no pair at
            // all, which is distinct from an empty translation.
            return null;
        }

        public void SetTextForLanguage(TextLanguageId id, string text)
        {
            for(int i=0; i<LanguageText.Count; ++i)
            {
                if(LanguageText[i].Language == id)
                {
                    LanguageText[i].Text = text;
                    return;
                }
            }

            // No pair matched, so a new one is appended; a language already present is updated in
            // place and never duplicated by this method.
            LanguageText.Add(new LanguageTextData(){ Language = id, Text = text });
        }
    }

    public uint AutoIdCounter;
    public List<TextEntryData> TextStrings = new List<TextEntryData>();
    public List<LanguageFontOvverideData> FontOverrides = new List<LanguageFontOvverideData>();
}

public class TextManager : SingletonMonoBehaviour<TextManager>
{
    public TextDatabase DatabaseRef;
    public TextLanguageId ActiveLanguage;

}
