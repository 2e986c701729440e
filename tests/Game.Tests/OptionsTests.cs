using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class OptionsTests : TestWorld
    {
        [Fact]
        public void FreshHomeCreatesOptionsFileWithDefaultHotkeysAndChangesComeBack()
        {
            var first = new GameObject("Settings").AddComponent<GameSettings>();

            Assert.True(File.Exists(GameSettings.GetSaveFilePath()));
            Assert.StartsWith(Home, GameSettings.GetSaveFilePath());
            Assert.Equal(KeyCode.W, first.GetActionKey(HotkeyId.MoveUp));
            Assert.Equal(KeyCode.Space, first.GetActionKey(HotkeyId.SeventhActionButton));
            Assert.Equal(GamepadButtonId.LEFTBUMPER, first.GetGamepadButtonForHotkey(HotkeyId.FifthActionButton));

            first.Options.MusicVolumeStep = 3;
            first.Options.Hotkeys.Find(h => h.ActionId == HotkeyId.MainActionButton).KeyboardKey = KeyCode.F1;
            first.Save();

            var second = new GameObject("Settings2").AddComponent<GameSettings>();
            Assert.Equal(0.3f, second.Options.MusicVolume, 3);
            Assert.Equal(KeyCode.F1, second.GetActionKey(HotkeyId.MainActionButton));
            Assert.Equal(first.Options.Hotkeys.Count, second.Options.Hotkeys.Count);
            Assert.Equal(HotkeyId.Count, second.GetGamepadHotkeyFromButton(GamepadButtonId.START));
        }
    }
}
