/*
 * Picks random clips from arrays assigned on this component for arena combat, voice, crowd and
 * footstep sounds, and hands them to the AudioManager singleton to play. Each frame, Update finds
 * the locally controlled character through InputManager. While that character's Creature is in a
 * move state, Update plays footsteps spaced by AudioManager's walk or run frequency, using
 * LastTimePlayedFootstep as its timer. Other code calls the public Play methods for one-off
 * effects: most go through PlaySfx, and cheers go through PlayCrowdSource. An array must have at
 * least one clip before its method runs, because Random.Range(0, 0) returns 0 and indexing an
 * empty array throws.
 */
using UnityEngine;

public class ArenaAudioManager : SingletonMonoBehaviour<ArenaAudioManager>
{
    public AudioClip[] HeroAttackGrunts;
    public AudioClip[] HeroHurtGrunts;
    public AudioClip[] HeroDeathGrunts;
    public AudioClip[] AttackGrunts;
    public AudioClip[] HurtGrunts;
    public AudioClip[] DeathGrunts;
    public AudioClip[] Exhausted;

    public AudioClip[] GeneralAction;
	public AudioClip[] WalkFootsteps;
	public AudioClip[] RunFootsteps;
	public AudioClip[] RollDodge;
	public AudioClip[] FallOnFloor;
	public AudioClip[] Kick;
	public AudioClip[] ShieldBash;
	public AudioClip[] CheerUp;
	public AudioClip[] CheerDown;

	// Sword clips
	public AudioClip[] AttackSwordSwishes;
	public AudioClip[] ImpactSwordOnFlesh;
	public AudioClip[] ImpactSwordOnShield;
    public AudioClip[] ImpactSwordOnMetalShield;

    public AudioSource DramaticDrumsLoop;

    /// <summary>
    /// Holds the Time.time of the last footstep. It is set back to 0 whenever the character stops
    /// moving, so the first step of the next move plays at once, provided game time is already past
    /// the footstep interval.
    /// </summary>
    private float LastTimePlayedFootstep;

    public AudioClip NewWave;
    public AudioClip BattleBegin;

    public AudioClip[] CastUltimate;

    public AudioClip BossWave;

    protected override void Awake()
    {
        base.Awake();
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // If InputManager or the active character is missing, no footsteps play and the timer is
        // left unchanged.
        if(SingletonMonoBehaviour<InputManager>.Instance != null)
        {
            if (SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter != null)
            {
                AlsaRa.Server.Creature creature = SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<AlsaRa.Server.Creature>();
                // Only Move and DirectionalMove produce footsteps; every other state resets the
                // timer below.
                if (creature.State == StateId.Move || creature.State == StateId.DirectionalMove)
                {

                    // Running uses RunFootsteps with RunFootstepFrequency, and walking uses
                    // WalkFootsteps with FoostepFrequency, so both gaits share one timer.
                    if (creature.IsInModifiedState(ModifiedStateId.IsRunning))
                    {
                        // For example, with a frequency of 0.4 and a last step at 10.0, the next
                        // run step plays on the first frame where Time.time is at least 10.4.
                        if (Time.time - LastTimePlayedFootstep >= SingletonMonoBehaviour<AudioManager>.Instance.RunFootstepFrequency)
                        {
                            AudioClip myClip = RunFootsteps[Random.Range(0, RunFootsteps.Length)];
                            SingletonMonoBehaviour<AudioManager>.Instance.PlayFootstep(myClip);

                            LastTimePlayedFootstep = Time.time;
                        }
                    }
                    else
                    {
                        if (Time.time - LastTimePlayedFootstep >= SingletonMonoBehaviour<AudioManager>.Instance.FoostepFrequency)
                        {
                            AudioClip myClip = WalkFootsteps[Random.Range(0, WalkFootsteps.Length)];
                            SingletonMonoBehaviour<AudioManager>.Instance.PlayFootstep(myClip);

                            LastTimePlayedFootstep = Time.time;
                        }
                    }

                }
                else
                {
                    LastTimePlayedFootstep = 0;
                }
            }

        }
    }

    /// <summary>
    /// The int overload of Random.Range excludes its upper bound, so the index falls in 0 to
    /// Length-1.
    /// </summary>
    private void PlayRandomList(AudioClip[] array)
    {
        AudioClip myClip = array[Random.Range(0, array.Length)];
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(myClip);
    }

    public void PlayKick()
    {
        PlayRandomList(Kick);
    }

    public void PlayShieldBash()
    {
        PlayRandomList(ShieldBash);
    }

    public void PlaySwordAttack()
    {
        AudioClip myClip = AttackSwordSwishes[Random.Range(0, AttackSwordSwishes.Length)];
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(myClip);
    }

    public void PlaySwordHitFlesh()
    {
        AudioClip myClip = ImpactSwordOnFlesh[Random.Range(0, ImpactSwordOnFlesh.Length)];
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(myClip);
    }

    public void PlayRollDodge()
    {
        AudioClip myClip = RollDodge[Random.Range(0, RollDodge.Length)];
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(myClip);
    }

    public void PlayGeneralAction()
    {
        AudioClip myClip = GeneralAction[Random.Range(0, GeneralAction.Length)];
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(myClip);
    }

    /// <summary>
    /// Plays from AttackGrunts, the same pool that PlayVocalAttack uses.
    /// </summary>
    public void PlayHeroVocalAttack()
    {
        PlayVocalAttack();
    }

    /// <summary>
    /// Plays from HurtGrunts through PlayVocalHurt.
    /// </summary>
    public void PlayHeroVocalHurt()
    {
        PlayVocalHurt();
    }

    /// <summary>
    /// Plays from DeathGrunts through PlayVocalDeath.
    /// </summary>
    public void PlayHeroVocalDeath()
    {
        PlayVocalDeath();
    }

    public void PlayVocalAttack()
    {
        AudioClip myClip = AttackGrunts[Random.Range(0, AttackGrunts.Length)];
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(myClip);
    }

    public void PlayVocalHurt()
    {
        AudioClip myClip = HurtGrunts[Random.Range(0, HurtGrunts.Length)];
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(myClip);
    }

    public void PlayVocalDeath()
    {
        AudioClip myClip = DeathGrunts[Random.Range(0, DeathGrunts.Length)];
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(myClip);
    }

    public void PlayExhausted()
    {
        AudioClip myClip = Exhausted[Random.Range(0, Exhausted.Length)];
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(myClip);
    }

    public void PlayFallOnFloor()
    {
        AudioClip myClip = FallOnFloor[Random.Range(0, FallOnFloor.Length)];
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(myClip);
    }
    /// <summary>
    /// Crowd reactions go to the crowd source instead of PlaySfx.
    /// </summary>
    public void PlayCheerUp()
    {
        AudioClip myClip = CheerUp[Random.Range(0, CheerUp.Length)];
        SingletonMonoBehaviour<AudioManager>.Instance.PlayCrowdSource(myClip);
    }
    public void PlayCheerDown()
    {
        AudioClip myClip = CheerDown[Random.Range(0, CheerDown.Length)];
        SingletonMonoBehaviour<AudioManager>.Instance.PlayCrowdSource(myClip);
    }

    /// <summary>
    /// The generic shield clip is picked first and replaced only for Metal, so every other material
    /// plays the generic impact.
    /// </summary>
    public void PlaySwordHitShield(ShieldMaterialId id)
    {
        AudioClip myClip = ImpactSwordOnShield[Random.Range(0, ImpactSwordOnShield.Length)];

        if (id == ShieldMaterialId.Metal)
        {
            myClip = ImpactSwordOnMetalShield[Random.Range(0, ImpactSwordOnMetalShield.Length)];
        }
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(myClip);
    }
}
