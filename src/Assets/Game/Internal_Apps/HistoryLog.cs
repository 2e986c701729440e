/*
 * Loads a text asset into the UI: its first line goes to the VersionNumber text and the rest,
 * capped at MaxLength characters, goes into TextLog, which is then resized to its preferred
 * height.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HistoryLog : MonoBehaviour
{
    public Text TextLog;
    public TextAsset File;
    public int MaxLength;

    public GameObject VersionNumber;
    public GameObject StateManager;
    [ContextMenu("Reload")]
    public void Reload()
    {
        String[]  strlist = File.text.Split('\n');

        VersionNumber.GetComponent<Text>().text = strlist[0];

        // Example: for "v1\nabc" the first line has length 2, so the log starts at 3 and reads
        // "abc"; Math.Min keeps the start inside the text when there is no newline.
        int logStart = Math.Min(strlist[0].Length + 1, File.text.Length);
        TextLog.text = File.text.Substring(logStart, Math.Max(0, Math.Min(MaxLength, File.text.Length - logStart)));

        // StateManager is active only while the height is measured and applied, and is inactive
        // again on return.
        StateManager.SetActive(true);
        float height = LayoutUtility.GetPreferredHeight(TextLog.GetComponent<RectTransform>());
        TextLog.GetComponent<RectTransform>().sizeDelta = new Vector2(TextLog.GetComponent<RectTransform>().sizeDelta.x, height);

        StateManager.SetActive(false);
    }

    void Start()
    {
    }

    /// <summary>
    /// Repeats the resize every frame so the rect follows the text.
    /// </summary>
    void Update()
    {
        float height = LayoutUtility.GetPreferredHeight(TextLog.GetComponent<RectTransform>());
        TextLog.GetComponent<RectTransform>().sizeDelta = new Vector2(TextLog.GetComponent<RectTransform>().sizeDelta.x, height);
    }
}
