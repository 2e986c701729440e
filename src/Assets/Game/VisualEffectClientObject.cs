/*
 * Plays a flipbook effect by showing one texture at a time on a mesh renderer, a RawImage, or
 * both. Play randomises start frame, framerate, scale, flip and child rotation within the
 * configured ranges and records the start time; Update then derives the frame from elapsed time. A
 * non-looping effect stops on its last texture and, unless KeepAlivePermanent is set, is handed
 * through Stop to VisualEffectsManagement for recycling. Awake starts playback when
 * AutoPlayOnAwake is set.
 */
using System;
using UnityEngine;

public class VisualEffectClientObject : IVisualEffect
{
    public Texture2D[] Textures;
    public float Framerate = 10.0f;

    private float CurrentTexture = 0;

    public bool RandomStartingFrame = false;
    public bool Loop = false;

    float StartTime;
    int RandomOffset = 0;

    public bool RandomFlipX = false;
    public bool ManualPlay = false;
    bool IsPlaying = false;

    public float MinFramerate = 0;
    public float MaxFramerate = 0;

    public Vector3 RandomMaxScale = Vector3.one;
    public Vector3 RandomMinScale = Vector3.one;

    public float MinFullScale = 1;
    public float MaxFullScale = 1;

    public float MinRotation = 0;
    public float MaxRotation = 0;


    public DefaultMeshRenderer MeshRendererRef;
    public UnityEngine.UI.RawImage ImageRef;
    public bool KeepAlivePermanent;
    public bool AutoPlayOnAwake = false;

    public float PercentageFinished
    {
        get
        {
           // Fraction of one pass through Textures since Play, ignoring the random start offset;
           // it exceeds 1 for looping effects.
           return ((Time.time - StartTime) * Framerate) / Textures.Length;
        }
    }

    void Awake()
    {
        if (AutoPlayOnAwake)
        {
            Play();
        }
    }

    public void SetLastFrame()
    {
        CurrentTexture = Textures.Length - 1;
        if (MeshRendererRef != null)
        {
            MeshRendererRef.SetValues(Textures[(int)CurrentTexture]);
        }
        if (ImageRef != null)
        {
            ImageRef.texture = Textures[(int)CurrentTexture];
        }
    }

    [ContextMenu("Play")]
    public override void Play()
    {
        if (RandomStartingFrame)
        {
            // The int overload excludes its upper bound, so the start frame lies between 0 and
            // Length minus 2.
            RandomOffset = UnityEngine.Random.Range(0, Textures.Length - 1);
            if (MeshRendererRef != null)
            {
                MeshRendererRef.SetValues(Textures[RandomOffset]);
            }
            if (ImageRef != null)
            {
                ImageRef.texture = Textures[RandomOffset];
            }
        }
        else
        {
            if (MeshRendererRef != null)
            {
                MeshRendererRef.SetValues(Textures[0]);
            }
        }

        if (MinFramerate != MaxFramerate)
        {
            Framerate = UnityEngine.Random.Range(MinFramerate, MaxFramerate);
        }

        StartTime = Time.time;
        // Looping effects start up to (Length minus 1) / 60 seconds into the cycle and run at 90
        // to 110 percent of the framerate, which puts looping effects started together out of
        // step.
        if (Loop)
        {
            StartTime -= UnityEngine.Random.Range(0, Textures.Length) / 60.0f;
            Framerate *= UnityEngine.Random.Range(0.9f, 1.1f);
        }

        Transform trans = transform;
        trans.localScale = new Vector3(UnityEngine.Random.Range(RandomMinScale.x, RandomMaxScale.x), UnityEngine.Random.Range(RandomMinScale.y, RandomMaxScale.y), UnityEngine.Random.Range(RandomMinScale.z, RandomMaxScale.z));
        if (RandomFlipX && UnityEngine.Random.Range(0, 2) == 0)
        {
            trans.localScale = new Vector3(-trans.localScale.x, trans.localScale.y, trans.localScale.z);
        }

        // The uniform multiplier comes after the per-axis scale and flip, so the flip is kept.
        if (MinFullScale != MaxFullScale)
        {
            trans.localScale *= UnityEngine.Random.Range(MinFullScale, MaxFullScale); 
        }

        if (MinRotation != MaxRotation)
        {
            float Angle = UnityEngine.Random.Range(MinRotation, MaxRotation);
            Vector3 Euler = transform.GetChild(0).localRotation.eulerAngles;
            Euler.z = Angle;
            transform.GetChild(0).localRotation = Quaternion.Euler(Euler);
        }

        IsPlaying = true;
    }

    public override void Stop()
    {
        VisualEffectsManagement.Instance.Recycle(gameObject);
        IsPlaying = false;
    }

    void Update()
    {
        if (IsPlaying == false)
            return;

        // Frame index as a float: at Framerate 10 with 0.35 seconds elapsed and RandomOffset 2 it
        // is 5.5, shown as frame 5.
        CurrentTexture = (Time.time - StartTime) * Framerate + RandomOffset;

        // Past the end, a non-looping effect holds its last texture and stops updating; a looping
        // one wraps by modulo, so 12.3 with 10 textures shows frame 2.
        if (Loop == false && CurrentTexture >= Textures.Length)
        {
            CurrentTexture = Textures.Length - 1;
            IsPlaying = false;

            if (KeepAlivePermanent == false)
            {
                Stop();
            }
        }
        else
        {
            CurrentTexture %= Textures.Length;
        }

        if (MeshRendererRef != null)
        {
            MeshRendererRef.SetValues(Textures[(int)CurrentTexture]);
        }
        if (ImageRef != null)
        {
            ImageRef.texture = Textures[(int)CurrentTexture];
        }
    }
}
