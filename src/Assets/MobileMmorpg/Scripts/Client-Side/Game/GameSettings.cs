/*
 * Keeps the player's options for texture quality, volumes, vsync and keyboard and gamepad bindings
 * in one SettingsData object, loaded in Awake. Options are read from a binary file under the
 * persistent data path through AbstractStorage. If there is no file, defaults are built and
 * written at once. After either path, empty binding lists are refilled with defaults, and the
 * texture limit and vsync count are pushed into QualitySettings. The lookup methods scan the
 * binding lists in order and return the first match, or a sentinel value when nothing matches.
 * Changes reach disk only when Save is called.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A singleton, so other code reaches Options through the shared instance once Awake has run Load.
/// </summary>
public class GameSettings : SingletonMonoBehaviour<GameSettings>
{
    /// <summary>
    /// Binds one action to a keyboard key. Each field is tagged for AbstractStorage so it is
    /// written with the settings.
    /// </summary>
    public class HotkeyData : IAbstractStorageDataClass
    {
        [AbstractStorageField]
        public HotkeyId ActionId;

        [AbstractStorageField]
        public KeyCode KeyboardKey;

        /// <summary>
        /// Only used for movement keys as alternative to arrows and WSAD.
        /// </summary>
        [AbstractStorageField]
        public KeyCode SecondaryKey;
    }

    /// <summary>
    /// Binds one action to a gamepad button, as the keyboard HotkeyData does for keys.
    /// </summary>
    public class GamepadKeyData : IAbstractStorageDataClass
    {
        [AbstractStorageField]
        public HotkeyId ActionId;

        [AbstractStorageField]
        public GamepadButtonId Key;
    }

    //Save data

    [System.Serializable]
    public class SettingsData : IAbstractStorageDataClass
    {
        [AbstractStorageField]
        public int TextureQuality = 0;

        /// <summary>
        /// Derived from the stored step: a MusicVolumeStep of 7 gives 0.7, and the default of 10
        /// gives full volume 1.0. The other volume getters below work the same way.
        /// </summary>
        [AbstractStorageField]
        public float MusicVolume
        {
            get
            {
                return MusicVolumeStep / 10.0f; 
            }
        }

        [AbstractStorageField]
        public float SoundVolume
        {
            get
            {
                return SoundVolumeStep / 10.0f;
            }
        }

        [AbstractStorageField]
        public float FootstepsVolume
        {
            get
            {
                return FootstepsVolumeStep / 10.0f; 
            }
        }

        [AbstractStorageField]
        public float Ambient
        {
            get
            {
                return AmbientStep / 10.0f;
            }
        }

        /// <summary>
        /// The steps are what the volume getters read, so changing a step changes the reported
        /// volume. Each starts at 10, which is full volume.
        /// </summary>
        [AbstractStorageField]
        public float MusicVolumeStep = 10;
     
        [AbstractStorageField]
        public float SoundVolumeStep = 10;

        [AbstractStorageField]
        public float FootstepsVolumeStep = 10;

        [AbstractStorageField]
        public float AmbientStep = 10;

        /// <summary>
        /// If this list is saved or loaded empty, Load refills it with the default bindings.
        /// </summary>
        [AbstractStorageField]
        public List<HotkeyData> Hotkeys = new List<HotkeyData>();

        [AbstractStorageField]
        public float JoystickDeadZoneThreshold = 0.3f;

        [AbstractStorageField]
        public List<GamepadKeyData> GamepadKeys = new List<GamepadKeyData>();

        [AbstractStorageField]
        public int VSyncCount = 1;


        /// <summary>
        /// Unlike the other members, this one has no AbstractStorageField tag and is marked
        /// NonSerialized.
        /// </summary>
        [System.NonSerialized]
        public TextLanguageId ActiveLanguage;
    }

    [HideInInspector]
    public SettingsData Options;

    /// <summary>
    /// Loading happens in Awake, so Options is filled before any Start method that runs in the same
    /// scene load.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        Load();
    }

    public void Load()
    {
        // If AbstractStorage returns something that is not a SettingsData, the "as" cast gives
        // null, and the Count check below then throws.
        if (System.IO.File.Exists(GetSaveFilePath()))
        {
            var data = System.IO.File.ReadAllBytes(GetSaveFilePath());

            Options = AbstractStorage.Load(data) as SettingsData;
        }
        else
        {
            // On first run, defaults are built and saved right away, so the next launch takes the
            // file-reading branch.
            Options = new SettingsData();

            SetDefaultHotkeys();
            SetDefaultGamepad();

            Save();
        }

        // A file saved with empty binding lists is repaired here in memory. The repair is not
        // written back until Save is called.
        if(Options.Hotkeys.Count == 0)
        {
            SetDefaultHotkeys();
        }

        if (Options.GamepadKeys.Count == 0)
        {
            SetDefaultGamepad();
        }

        // The options are applied every time Load runs. A texture limit of 0 keeps full-resolution
        // textures, and a vSyncCount of 1 syncs to every vertical blank.
        QualitySettings.masterTextureLimit = Options.TextureQuality;

        QualitySettings.vSyncCount = Options.VSyncCount;
    }

    /// <summary>
    /// Writes the whole Options object, replacing the previous file contents.
    /// </summary>
    public void Save()
    {
        AbstractStorage storage = new AbstractStorage(Options);

        storage.Save(GetSaveFilePath());
    }

    /// <summary>
    /// A static method, so the path is available without an instance. It is always the same file
    /// name under Application.persistentDataPath.
    /// </summary>
    public static string GetSaveFilePath()
    {
        var fileName = "optionSettings.bin";

        fileName = System.IO.Path.Combine(Application.persistentDataPath, fileName);

        return fileName;
    }

    /// <summary>
    /// Clears the list first, so calling this more than once never duplicates bindings. Entries
    /// without a SecondaryKey keep the enum default, KeyCode.None.
    /// </summary>
    public void SetDefaultHotkeys()
    {
        Options.Hotkeys.Clear();

        Options.Hotkeys.Add(new HotkeyData { ActionId = HotkeyId.MoveUp, KeyboardKey = KeyCode.W, SecondaryKey = KeyCode.UpArrow }); 
        Options.Hotkeys.Add(new HotkeyData { ActionId = HotkeyId.MoveRight, KeyboardKey = KeyCode.D,SecondaryKey = KeyCode.RightArrow });
        Options.Hotkeys.Add(new HotkeyData { ActionId = HotkeyId.MoveDown, KeyboardKey = KeyCode.S,SecondaryKey = KeyCode.DownArrow });
        Options.Hotkeys.Add(new HotkeyData { ActionId = HotkeyId.MoveLeft, KeyboardKey = KeyCode.A,SecondaryKey = KeyCode.LeftArrow });
        Options.Hotkeys.Add(new HotkeyData { ActionId = HotkeyId.MainActionButton, KeyboardKey = KeyCode.J, SecondaryKey = KeyCode.Return });
        Options.Hotkeys.Add(new HotkeyData { ActionId = HotkeyId.SecondaryActionButton, KeyboardKey = KeyCode.K }); 
        Options.Hotkeys.Add(new HotkeyData { ActionId = HotkeyId.ThirdActionButton, KeyboardKey = KeyCode.I }); 
        Options.Hotkeys.Add(new HotkeyData { ActionId = HotkeyId.FourthActionButton, KeyboardKey = KeyCode.L }); 
        Options.Hotkeys.Add(new HotkeyData { ActionId = HotkeyId.SeventhActionButton, KeyboardKey = KeyCode.Space }); 
        Options.Hotkeys.Add(new HotkeyData { ActionId = HotkeyId.SixthActionButton, KeyboardKey = KeyCode.H }); 
        Options.Hotkeys.Add(new HotkeyData { ActionId = HotkeyId.FifthActionButton, KeyboardKey = KeyCode.LeftShift ,SecondaryKey = KeyCode.RightShift });
        Options.Hotkeys.Add(new HotkeyData { ActionId = HotkeyId.Menu, KeyboardKey = KeyCode.Escape });
        Options.Hotkeys.Add(new HotkeyData { ActionId = HotkeyId.Delete, KeyboardKey = KeyCode.Delete });

    }

    /// <summary>
    /// Clears, then adds eight bindings. Menu, Delete and the movement actions get no gamepad
    /// button here.
    /// </summary>
    public void SetDefaultGamepad()
    {
        Options.GamepadKeys.Clear();

        Options.GamepadKeys.Add(new GamepadKeyData { ActionId = HotkeyId.MainActionButton, Key = GamepadButtonId.A_or_CROSS });
        Options.GamepadKeys.Add(new GamepadKeyData { ActionId = HotkeyId.SecondaryActionButton, Key = GamepadButtonId.B_or_CIRCLE });
        Options.GamepadKeys.Add(new GamepadKeyData { ActionId = HotkeyId.ThirdActionButton, Key = GamepadButtonId.X_or_SQUARE });
        Options.GamepadKeys.Add(new GamepadKeyData { ActionId = HotkeyId.FourthActionButton, Key = GamepadButtonId.Y_or_TRIANGLE });
        Options.GamepadKeys.Add(new GamepadKeyData { ActionId = HotkeyId.FifthActionButton, Key = GamepadButtonId.LEFTBUMPER });
        Options.GamepadKeys.Add(new GamepadKeyData { ActionId = HotkeyId.SeventhActionButton, Key = GamepadButtonId.RIGHTBUMPER });
        Options.GamepadKeys.Add(new GamepadKeyData { ActionId = HotkeyId.SixthActionButton, Key = GamepadButtonId.LeftTriggerButton_or_ZL });
        Options.GamepadKeys.Add(new GamepadKeyData { ActionId = HotkeyId.EighthActionButton, Key = GamepadButtonId.RightTriggerButton_or_ZR });
    }

    /// <summary>
    /// Returns the action of the first entry with this button, for example LEFTBUMPER gives
    /// FifthActionButton with the defaults. HotkeyId.Count means no action is bound.
    /// </summary>
    public HotkeyId GetGamepadHotkeyFromButton(GamepadButtonId buttonPressed)
    {
        for (int i = 0; i < Options.GamepadKeys.Count; i++)
        {
            if (buttonPressed == Options.GamepadKeys[i].Key)
                return Options.GamepadKeys[i].ActionId;
        }

        return HotkeyId.Count;
    }

    /// <summary>
    /// A fixed mapping that never reads Options, so user remapping does not affect it. Menu shares
    /// B_or_CIRCLE with SecondaryActionButton.
    /// </summary>
    public GamepadButtonId ConvertHotkeyToGamepadButton(HotkeyId id)
    {
        if (id == HotkeyId.MainActionButton)
        {
            return GamepadButtonId.A_or_CROSS;
        }
        else if (id == HotkeyId.SecondaryActionButton || id == HotkeyId.Menu)
        {
            return GamepadButtonId.B_or_CIRCLE;
        }
        else if (id == HotkeyId.ThirdActionButton)
        {
            return GamepadButtonId.X_or_SQUARE;
        }
        else if (id == HotkeyId.FourthActionButton)
        {
            return GamepadButtonId.Y_or_TRIANGLE;
        }
        else if (id == HotkeyId.FifthActionButton)
        {
            return GamepadButtonId.LEFTBUMPER;
        }
        else if (id == HotkeyId.SeventhActionButton)
        {
            return GamepadButtonId.RIGHTBUMPER;
        }
        else if (id == HotkeyId.SixthActionButton)
        {
            return GamepadButtonId.LeftTriggerButton_or_ZL;
        }
        else if (id == HotkeyId.EighthActionButton)
        {
            return GamepadButtonId.RightTriggerButton_or_ZR;
        }

        return GamepadButtonId.Unknown;
    }

    /// <summary>
    /// The reverse of GetGamepadHotkeyFromButton, using the current bindings. With the defaults,
    /// Menu returns Unknown.
    /// </summary>
    public GamepadButtonId GetGamepadButtonForHotkey(HotkeyId id)
    {
        for (int i = 0; i < Options.GamepadKeys.Count; i++)
        {
            if (id == Options.GamepadKeys[i].ActionId)
                return Options.GamepadKeys[i].Key;
        }

        return GamepadButtonId.Unknown;
    }

    /// <summary>
    /// Returns only KeyboardKey and ignores SecondaryKey. Gives KeyCode.None for an unbound action.
    /// </summary>
    public KeyCode GetActionKey(HotkeyId id)
    {
        for (int i = 0; i < Options.Hotkeys.Count; i++)
        {
            if (id == Options.Hotkeys[i].ActionId)
                return Options.Hotkeys[i].KeyboardKey;
        }
        return KeyCode.None;
    }

    /// <summary>
    /// Turns the enum name into a display label, for example LeftShift becomes "Left Shift". An
    /// unbound action shows "None".
    /// </summary>
    public string GetActionKeyText(HotkeyId id)
    {
        var string_that_needs_spaces = GetActionKey(id).ToString();

        return Helper.AddSpaceAfterCapitalLetter(string_that_needs_spaces);
    }
}
