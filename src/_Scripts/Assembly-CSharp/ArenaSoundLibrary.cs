/*
 * Singleton exposing the arena victory and defeat audio clips as public fields.
 */
using UnityEngine;

public class ArenaSoundLibrary : SingletonMonoBehaviour<ArenaSoundLibrary> {

    public AudioClip VictoryArena;
    public AudioClip DefeatArena;

}
