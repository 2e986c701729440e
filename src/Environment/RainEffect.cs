/*
 * Turns on a rain object and, once started, loops a storm. After a random offMin–offMax second
 * pause it starts a thunder routine, then after a short random pause it hides the lightning bolt.
 * The thunder routine picks one of four AudioManager thunder sources, waits longer for quieter
 * volumes, plays the sound, and shows the bolt when the volume is 0.8 or more. Start enables rain
 * only when the active arena match reports rain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RainEffect : SingletonMonoBehaviour<RainEffect> {

    public GameObject RainRoot;
    public GameObject RainAudio;
    public AudioSource ThunderAudioA;
    public AudioSource ThunderAudioB;
    public AudioSource ThunderAudioC;
    public AudioSource ThunderAudioD;
    public GameObject LightningBolt;

    public float offMin = 10f;
    public float offMax = 60f;
    /// <summary>
    /// Bounds of the pause between starting a thunder routine and hiding the bolt; being private,
    /// they cannot be changed in the inspector.
    /// </summary>
    float onMin = 0.25f;
    float onMax = 2f;

    int ThunderRND = 1;
    float ThunderVol;
    float ThunderWait;

    public float MinThunderStormVolume;
    public float MaxThunderStormVolume;

    void Start () {
        if(ArenaBattleGenerator.Instance != null && ArenaBattleGenerator.Instance.ActiveMatch != null)
        if(ArenaBattleGenerator.Instance.ActiveMatch.IsRaining)
        {
            RainEffect.Instance.EnableRain();
        }
    }

    public void EnableRain()
    {
        RainRoot.SetActive(true);
        // Each call starts another Storm loop, so calling EnableRain twice runs two loops side by
        // side.
        StartCoroutine("Storm");
    }

    public void DisableRain()
    {
        RainRoot.SetActive(false);
    }

    IEnumerator Storm()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(offMin, offMax));
            StartCoroutine("Soundfx");
            yield return new WaitForSeconds(Random.Range(onMin, onMax));
            // Soundfx shows the bolt only after its ThunderWait, so a bolt shown after this line
            // stays on until the next cycle reaches here.
            LightningBolt.SetActive(false);
        }
    }

    IEnumerator Soundfx()
    {
        // Integer Random.Range excludes the max, so ThunderRND is 1 to 4, matching source indexes
        // 0 to 3.
        ThunderRND = Random.Range(1, 5);
        ThunderVol = Random.Range(MinThunderStormVolume, MaxThunderStormVolume);
        // Louder thunder comes sooner: the wait is 7 - 9*vol, e.g. vol 0.5 gives 2.5 s, and vol
        // 0.8 gives a negative wait.
        ThunderWait = 9 - (ThunderVol * 3f * 3f) - 2f;


        // Each loop body runs at most once because it resets ThunderRND to 0, so only the branch
        // matching the roll plays.
        while (ThunderRND == 1)
        {

            yield return new WaitForSeconds(ThunderWait);
            AudioManager.Instance.ThunderBoltSfxSources[0].volume = ThunderVol;
            AudioManager.Instance.ThunderBoltSfxSources[0].Play();
            ThunderRND = 0;
        }

        while (ThunderRND == 2)
        {

            yield return new WaitForSeconds(ThunderWait);
            AudioManager.Instance.ThunderBoltSfxSources[1].volume = ThunderVol;
            AudioManager.Instance.ThunderBoltSfxSources[1].Play();
            ThunderRND = 0;
        }

        while (ThunderRND == 3)
        {

            yield return new WaitForSeconds(ThunderWait);
            AudioManager.Instance.ThunderBoltSfxSources[2].volume = ThunderVol;
            AudioManager.Instance.ThunderBoltSfxSources[2].Play();
            ThunderRND = 0;
        }

        while (ThunderRND == 4)
        {
            yield return new WaitForSeconds(ThunderWait);
            AudioManager.Instance.ThunderBoltSfxSources[3].volume = ThunderVol;
            AudioManager.Instance.ThunderBoltSfxSources[3].Play();
            ThunderRND = 0;
        }

        if (ThunderVol >= 0.8f)
        {
            LightningBolt.SetActive(true);
        }
    }
}
