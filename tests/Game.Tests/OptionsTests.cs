/*
 * Tests the options file and the options menu. A first GameSettings in a fresh home writes an
 * options file under Home with default hotkeys, and a second instance reads saved changes back.
 * The two menu tests boot to the main menu and drive the options pages with key presses, each
 * followed by half a second of frames. They then check the music source, the live settings and the
 * saved file, decoded through AbstractStorage.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class OptionsTests : TestWorld
    {
        [Fact]
        public void FreshHomeCreatesOptionsFileWithDefaultHotkeysAndChangesComeBack()
        {
            var first = new GameObject("Settings").AddComponent<GameSettings>();

            // Creating the component alone is expected to write the file, and the file must sit
            // inside the temporary home that TestWorld sets up.
            Assert.True(File.Exists(GameSettings.GetSaveFilePath()));
            Assert.StartsWith(Home, GameSettings.GetSaveFilePath());
            Assert.Equal(KeyCode.W, first.GetActionKey(HotkeyId.MoveUp));
            Assert.Equal(KeyCode.Space, first.GetActionKey(HotkeyId.SeventhActionButton));
            Assert.Equal(GamepadButtonId.LEFTBUMPER, first.GetGamepadButtonForHotkey(HotkeyId.FifthActionButton));

            first.Options.MusicVolumeStep = 3;
            first.Options.Hotkeys.Find(h => h.ActionId == HotkeyId.MainActionButton).KeyboardKey = KeyCode.F1;
            first.Save();

            var second = new GameObject("Settings2").AddComponent<GameSettings>();
            // A music step of 3 is expected to read back as a volume of 0.3, compared to three
            // decimal places.
            Assert.Equal(0.3f, second.Options.MusicVolume, 3);
            Assert.Equal(KeyCode.F1, second.GetActionKey(HotkeyId.MainActionButton));
            Assert.Equal(first.Options.Hotkeys.Count, second.Options.Hotkeys.Count);
            // START is bound to no hotkey, which GetGamepadHotkeyFromButton reports as
            // HotkeyId.Count.
            Assert.Equal(HotkeyId.Count, second.GetGamepadHotkeyFromButton(GamepadButtonId.START));
        }

        /// <summary>
        /// The options menu singleton of whichever world is currently booted.
        /// </summary>
        static OptionsManager Options => SingletonMonoBehaviour<OptionsManager>.Instance;

        /// <summary>
        /// Each key is pressed and then given half a second of frames (30 at 60 fps), so a menu
        /// transition can finish before the next key arrives.
        /// </summary>
        static void Press(params KeyCode[] keys)
        {
            foreach (KeyCode key in keys)
            {
                EngineHost.PressKeys(key);
                RunSeconds(0.5f);
            }
        }

        static string HotkeyText(int row)
        {
            // Child 1 of a hotkey row holds the text that shows the bound key.
            return Options.Hotkeys_Buttons[row].transform.GetChild(1).GetComponent<Text>().text;
        }

        [Fact]
        public void MenuOptionsLowerTheMusicAndRebindMoveUpAndTheOptionsFileKeepsThem()
        {
            BootToMenu();
            Press(KeyCode.Escape);
            Assert.True(Options.IsVisible());
            // The options menu is expected to open with the "Graphics" button selected, and its
            // anisotropic dropdown to match the engine's quality setting.
            Assert.Equal("Graphics", SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.name);
            Assert.Equal((int)QualitySettings.anisotropicFiltering, Options.AnisotropicTexturesDropDown.value);

            // Audio: three steps down on the music.
            Press(KeyCode.DownArrow, KeyCode.Return, KeyCode.LeftArrow, KeyCode.LeftArrow, KeyCode.LeftArrow);
            // Three left presses end at 70%. Since a step of 7 saves as 7 and a step of 3 reads as
            // 0.3, each step is 10%, so the music started at step 10.
            Assert.Equal("70%", Options.Audio_Buttons[0].transform.GetChild(1).GetComponent<Text>().text);

            // Keyboard: Move Up listens for a key and takes U.
            Press(KeyCode.Escape, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return, KeyCode.DownArrow, KeyCode.Return, KeyCode.U);
            Assert.Equal("U", HotkeyText(1));

            // Two escapes close the hotkeys page and then the options menu. Closing is expected to
            // apply volume 0.7 to the music source and to write step 7 and the U binding to the
            // file.
            Press(KeyCode.Escape, KeyCode.Escape);
            Assert.False(Options.IsVisible());
            Assert.Equal(0.7f, SingletonMonoBehaviour<AudioManager>.Instance.MusicSource.volume, 3);
            Assert.Equal(KeyCode.U, SingletonMonoBehaviour<GameSettings>.Instance.GetActionKey(HotkeyId.MoveUp));
            var saved = (GameSettings.SettingsData)AbstractStorage.Load(File.ReadAllBytes(GameSettings.GetSaveFilePath()));
            Assert.Equal(7f, saved.MusicVolumeStep);
            Assert.Equal(KeyCode.U, saved.Hotkeys.Find(h => h.ActionId == HotkeyId.MoveUp).KeyboardKey);
        }

        // A key taken from another action leaves that action unbound; the menu key only stops the listening.
        [Fact]
        public void RebindingTakesTheKeyFromItsOldActionAndEscapeCancels()
        {
            BootToMenu();
            // Same path as the previous test, but this time binding K. K is taken from the
            // secondary action, which is expected to be left as KeyCode.None.
            Press(KeyCode.Escape, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return, KeyCode.DownArrow, KeyCode.Return, KeyCode.K);
            GameSettings settings = SingletonMonoBehaviour<GameSettings>.Instance;
            Assert.Equal(KeyCode.K, settings.GetActionKey(HotkeyId.MoveUp));
            Assert.Equal(KeyCode.None, settings.GetActionKey(HotkeyId.SecondaryActionButton));

            // Return starts listening on Move Up again, and Escape only stops it: K stays bound
            // and the hotkeys page stays open.
            Press(KeyCode.Return, KeyCode.Escape);
            Assert.Equal(KeyCode.K, settings.GetActionKey(HotkeyId.MoveUp));
            Assert.True(Options.HotkeysSubMenuRoot.activeInHierarchy);
        }
    }
}
