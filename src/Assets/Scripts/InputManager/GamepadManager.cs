using System;
using UnityEngine;
using UnityEngine.InputSystem;

public class GamepadManager : SingletonMonoBehaviour<GamepadManager>
{
    [NonSerialized]
    public GamepadInput PrimaryGamepad = new GamepadInput();

    void Update()
    {
        PrimaryGamepad.ReadFrom(Gamepad.current);
    }
}
