/*
 * Answers whether an action's bound keys went down, came up or are held this frame, using the
 * hotkey list in the game options. Each query scans every binding with the matching ActionId and
 * tests its primary and secondary key. A key set to KeyCode.None counts as unbound and is never
 * tested.
 */
using UnityEngine;

public class KeyboardInputManager : SingletonMonoBehaviour<KeyboardInputManager>
{
    // Checks if the keyboard key is down
    public bool IsKeyboardActionDown(HotkeyId id)
    {
        // Several entries may share an ActionId; the first bound key that fires on any of them
        // returns true.
        for (var a = 0; a < GameSettings.Instance.Options.Hotkeys.Count; a++)
        {
            if (id == GameSettings.Instance.Options.Hotkeys[a].ActionId)
            {
                // GetKeyDown is true only in the frame the key goes down, so this belongs in
                // Update rather than FixedUpdate, where such frames can be missed.
                if (GameSettings.Instance.Options.Hotkeys[a].KeyboardKey != KeyCode.None && Input.GetKeyDown(GameSettings.Instance.Options.Hotkeys[a].KeyboardKey))
                    return true;
                if (GameSettings.Instance.Options.Hotkeys[a].SecondaryKey != KeyCode.None && Input.GetKeyDown(GameSettings.Instance.Options.Hotkeys[a].SecondaryKey))
                    return true;
            }
        }
        // Also false when no entry has the id or the hotkey list is empty.
        return false;
    }

    // Checks if the keyboard key is released
    public bool IsKeyboardActionUp(HotkeyId id)
    {
        for (var a = 0; a < GameSettings.Instance.Options.Hotkeys.Count; a++)
        {
            if (id == GameSettings.Instance.Options.Hotkeys[a].ActionId)
            {
                // GetKeyUp is true only in the frame the key is released.
                if (GameSettings.Instance.Options.Hotkeys[a].KeyboardKey != KeyCode.None && Input.GetKeyUp(GameSettings.Instance.Options.Hotkeys[a].KeyboardKey))
                    return true;
                if (GameSettings.Instance.Options.Hotkeys[a].SecondaryKey != KeyCode.None && Input.GetKeyUp(GameSettings.Instance.Options.Hotkeys[a].SecondaryKey))
                    return true;
            }
        }
        return false;
    }

    // Checks if the keyboard key is contstantly down
    public bool IsKeyboardButtonConstantlyDown(HotkeyId id)
    {
        for (var a = 0; a < GameSettings.Instance.Options.Hotkeys.Count; a++)
        {
            if (id == GameSettings.Instance.Options.Hotkeys[a].ActionId)
            {
                // GetKey stays true on every frame the key is held.
                if (GameSettings.Instance.Options.Hotkeys[a].KeyboardKey != KeyCode.None && Input.GetKey(GameSettings.Instance.Options.Hotkeys[a].KeyboardKey))
                    return true;
                if (GameSettings.Instance.Options.Hotkeys[a].SecondaryKey != KeyCode.None && Input.GetKey(GameSettings.Instance.Options.Hotkeys[a].SecondaryKey))
                    return true;
            }
        }
        return false;
    }
}
