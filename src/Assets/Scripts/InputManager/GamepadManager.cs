/*
 * Creates the pad wrapper once a pad appears and reads it each frame; when the pad goes away,
 * ReadFrom gets null and resets.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;

public class GamepadManager : SingletonMonoBehaviour<GamepadManager>
{
    [NonSerialized]
    public GamepadInput PrimaryGamepad;

    void Update()
    {
        if (Gamepad.current != null && PrimaryGamepad == null)
        {
            PrimaryGamepad = new GamepadInput();
        }
        if (PrimaryGamepad != null)
        {
            PrimaryGamepad.ReadFrom(Gamepad.current);
        }
    }
}
