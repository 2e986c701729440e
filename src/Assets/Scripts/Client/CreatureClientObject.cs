/*
 * Client view of a creature. SetStates turns a server state and sub-state into calls on
 * CreatureAnimationClientObject, plus stun effects and death UI cleanup. The health bar, the
 * overhead text and a container for dynamic children are created lazily on first access and
 * parented under this object. Update runs the decaying white hit flash started by
 * PlayReceiveHitColorAnimation and shows one offensive-charge icon per charge. PlayHurtImmunePulse
 * runs a looping pulse on the same material values until it is stopped.
 */
using JetBrains.Annotations;
using AlsaRa.Server;
using AlsaRa.Server.Scripts;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;


public class CreatureClientObject : WorldClientObject
{
    /// <summary>
    /// Record of consumed food items with the UTC time each was eaten.
    /// </summary>
    public List<ConsumedFoodData> ConsumedFood = new List<ConsumedFoodData>();

    public class ConsumedFoodData
    {
        public FoodItemData PrefabFoodItem;
        public DateTime UtcTimeConsumed;
    }

    public CreatureData CreatureRefData
    {
        get
        {
            return GetComponent<CreatureData>();
        }
    }

    public GameObject ShadowOnGround;

    OverheadTextClientObject overheadChatInstance;
    public OverheadTextClientObject OverheadChatInstance
    {
        get
        {
            if (overheadChatInstance == null)
            {
                // Created on first access from OverheadTextPrefab, parented here, placed at the
                // health bar anchor and left inactive until something shows it.
                overheadChatInstance = Instantiate(OverheadTextPrefab).GetComponent<OverheadTextClientObject>();
                overheadChatInstance.transform.SetParent(transform);
                overheadChatInstance.transform.position = HealthbarPositionRef.transform.position;
                overheadChatInstance.gameObject.SetActive(false);
            }
            return overheadChatInstance;
        }
    }

    public GameObject OffensiveChargesUI;
    public GameObject HealthbarPositionRef;
    public GameObject HealthbarPrefab;
    public GameObject OverheadTextPrefab;

    [NonSerialized]
    private GameObject _DynamicCreatedChildren;
    public GameObject DynamicCreatedChildren
    {
        get
        {
            // Created on first access as an empty child named "Dynamic Children", and created
            // again if that object has been destroyed.
            if (_DynamicCreatedChildren == null)
            {
                _DynamicCreatedChildren = new GameObject("Dynamic Children");
                _DynamicCreatedChildren.transform.SetParent(transform);
            }
            return _DynamicCreatedChildren;
        }
    }

    [NonSerialized]
    private HealthbarClientObject healthBarInstance;
    public HealthbarClientObject HealthBarInstance
    {
        get
        {
            if (healthBarInstance == null)
            {
                // Needs HealthbarPrefab and HealthbarPositionRef assigned; the callers here check
                // HealthbarPrefab before touching this property.
                healthBarInstance = Instantiate(HealthbarPrefab).GetComponent<HealthbarClientObject>();
                healthBarInstance.transform.SetParent(transform);
                healthBarInstance.transform.position = HealthbarPositionRef.transform.position;
            }
            return healthBarInstance;
        }
    }

    GameObject StunFX;

    Color HitColorConstant = Color.white;
    /// <summary>
    /// Hit flash strength, from 0.8 at a hit down to 0 while IsPlayingHitColorAnimation is set.
    /// </summary>
    float HitColorLerpFactor;
    bool IsPlayingHitColorAnimation;

    // Use this for initialization
    void Awake()
    {
        // Reading the property forces the overhead text object to be built in Awake; the branch
        // itself does nothing.
        if (OverheadChatInstance == null)
        {
        }
    }
    Coroutine PulseRoutine;
    // Update is called once per frame
    void Update()
    {
        if (IsPlayingHitColorAnimation)
        {
            // Decays at 8 per second, so a flash from 0.8 fades out in 0.1 seconds.
            HitColorLerpFactor -= Time.deltaTime * 8f;
            if (HitColorLerpFactor <= 0)
            {
                HitColorLerpFactor = 0;
                IsPlayingHitColorAnimation = false;
            }
            SetHitColorMaterialData(HitColorLerpFactor, Color.white);
        }

        var creature = GetComponent<Creature>();
        if (creature != null && OffensiveChargesUI != null)
        {
            // Example: 2 offensive plus 1 crowd favor charges with 5 icon children shows the first
            // three icons and hides the last two; charges beyond the icon count are not shown.
            int numCharges = creature.Attributes.OffensiveCharges + creature.Attributes.CrowdFavorOffensiveCharges;
            for (int i = 0; i < OffensiveChargesUI.transform.childCount; i++)
            {
                if (i < numCharges)
                {
                    OffensiveChargesUI.transform.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    OffensiveChargesUI.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
    }

    public void SetWalkOrRunBasedOnMovementSpeed(bool isAggresive = false)
    {
        // Run or walk follows the creature's IsRunning modified state, not its speed; run gets the
        // final movement speed for its playback rate.
        if (IsRunning())
        {
            GetComponent<CreatureAnimationClientObject>().Run(GetComponent<Creature>().FinalMovementSpeedNow);
        }
        else
        {
            GetComponent<CreatureAnimationClientObject>().Walk(isAggresive);
        }
    }

    public bool IsRunning()
    {
        var creature = GetComponent<Creature>();
        if (creature != null && creature.IsInModifiedState(ModifiedStateId.IsRunning) == true)
        {
            return true;
        }
        return false;
    }

    public void ClearStunEffectIfActive(StateId newStateToEnter)
    {
        // Any state other than Stunned stops and drops the stun effect, so the next stun creates a
        // fresh one.
        if (newStateToEnter != StateId.Stunned)
        {
            if (StunFX != null)
            {
                StunFX.GetComponent<VisualEffectClientObject>().Stop();
                StunFX = null;
            }
        }
    }

    public void ShowHealthBarAfterFirstDamage()
    {
        if (GetComponent<Creature>() != null && HealthbarPrefab != null)
        {
            HealthBarInstance.Show();
        }
    }

    public void HideAfterDeathUI()
    {
        StopHurtImmunePulse();
        if (HealthbarPrefab != null)
        {
            HealthBarInstance.Hide();
        }
        if (OffensiveChargesUI != null)
        {
            OffensiveChargesUI.SetActive(false);
        }
    }

    public void SetStates(StateId state, CreatureSubStateId subState, float animationSpeed = 1, string useSpecificAnimation = null, bool loopSpecificAnimation = false)
    {
        if (name == "HERO")
        {
            Debug.Log("ANIMATION: " + state.ToString() + "_" + subState.ToString());
        }


        ClearStunEffectIfActive(state);

        if (state == StateId.Attack)
        {
            // GetInRange plays walk or run here, as it does under UseAbility, Pickup and Interact.
            if (subState == CreatureSubStateId.GetInRange)
            {
                SetWalkOrRunBasedOnMovementSpeed();
            }
            else if (subState == CreatureSubStateId.MadeHitWaitingForAttackSwing || subState == CreatureSubStateId.AttackIsAlmostFinishedAndCanMakeInputAction)
            {
                GetComponent<CreatureAnimationClientObject>().Stand();
            }
            else if (subState == CreatureSubStateId.PreparingAttack)
            {
                // useSpecificAnimation supplies the attack clip name for this sub-state.
                GetComponent<CreatureAnimationClientObject>().Attack(animationSpeed, useSpecificAnimation);
            }
            else
            {
                Debug.Log("unknown attack state:" + subState.ToString());
            }
        }
        else if (state == StateId.Stopped)
        {
            GetComponent<CreatureAnimationClientObject>().Stand();
        }
        else if (state == StateId.Move || state == StateId.DirectionalMove)
        {
            SetWalkOrRunBasedOnMovementSpeed();
        }
        else if (state == StateId.Dead)
        {
            // Death hides the health bar and charge icons and stops the pulse before the death
            // clip starts.
            HideAfterDeathUI();
            GetComponent<CreatureAnimationClientObject>().Death(animationSpeed);
        }
        else if (state == StateId.UseAbility)
        {
            if (subState == CreatureSubStateId.GetInRange)
            {
                SetWalkOrRunBasedOnMovementSpeed();
            }
            else
            {
                // A given clip name plays with the caller's loop flag and speed; otherwise the
                // generic skill clip plays once and returns to stand on completion.
                if (useSpecificAnimation != null)
                {
                    GetComponent<CreatureAnimationClientObject>().PlayAnimation(useSpecificAnimation, loopSpecificAnimation, animationSpeed);
                }
                else
                {
                    GetComponent<CreatureAnimationClientObject>().CastSpell();
                }
            }
        }
        else if (state == StateId.Pickup)
        {
            if (subState == CreatureSubStateId.GetInRange)
            {
                SetWalkOrRunBasedOnMovementSpeed();
            }
        }
        else if (state == StateId.Interact)
        {
            if (subState == CreatureSubStateId.GetInRange)
            {
                SetWalkOrRunBasedOnMovementSpeed();
            }
        }
        else if (state == StateId.FlyFall)
        {
            // FlyFall prefers death2 played once; without it, a random hurt clip from the
            // creature's data plays instead.
            if (GetComponent<CreatureAnimationClientObject>().HasAnimation("death2"))
            {
                GetComponent<CreatureAnimationClientObject>().PlayAnimation("death2", false, 1);
            }
            else
            {
                var randomHurt = GetComponent<Creature>().CreatureDataRef.GetRandomHurt();
                GetComponent<CreatureAnimationClientObject>().Hurt(randomHurt.Name, 1);
            }
        }
        else if (state == StateId.Stunned)
        {
            // Stun reports false when there is no stun clip, so the creature stands instead.
            bool success = GetComponent<CreatureAnimationClientObject>().Stun();
            if (success == false)
            {
                GetComponent<CreatureAnimationClientObject>().Stand();
            }

            // The effect is spawned once per stun; repeated Stunned states reuse the existing
            // StunFX.
            if (StunFX == null)
            {
                StunFX = AlsaRa.Server.Scripts.BaseScript.PlayVisualEffectBindAndFace(
                    "StunEffect",
                    GetComponent<AlsaRa.Server.Creature>()
                );
            }
        }
    }

    public void PlayReceiveHitColorAnimation()
    {
        HitColorLerpFactor = 0.8f;
        SetHitColorMaterialData(HitColorLerpFactor, Color.white);
        IsPlayingHitColorAnimation = true;
    }

    /// <summary>
    /// Writes the colour and lerp factor into the material of the first child under VisualsRoot.
    /// That child must carry a MeshRenderer whose shader reads _LerpColor and _LerpFactor.
    /// </summary>
    private void SetHitColorMaterialData(float lerp, Color color)
    {
        var material = VisualsRoot.transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial;
        material.SetColor("_LerpColor", color);
        material.SetFloat("_LerpFactor", lerp);
        VisualsRoot.transform.GetChild(0).GetComponent<MeshRenderer>().material = material;
    }

    public void PlayHurtImmunePulse(float seconds)
    {
        StopHurtImmunePulse();
        // Any running pulse is stopped first, so only one pulse coroutine runs at a time.
        PulseRoutine = StartCoroutine(HurtImmunePulse(seconds));
    }

    public void StopHurtImmunePulse()
    {
        if (PulseRoutine != null)
        {
            StopCoroutine(PulseRoutine);
            PulseRoutine = null;
            // Resets the flash to 0 only when a pulse was running.
            SetHitColorMaterialData(0f, Color.white);
        }
    }

    /// <summary>
    /// Cycles the flash between 0.6 and 0.2 at 4 per second. After the first 0.15 second rise from
    /// 0, each way takes about 0.1 seconds, with an extra frame between cycles. It loops until
    /// StopHurtImmunePulse ends it.
    /// </summary>
    private IEnumerator HurtImmunePulse(float seconds)
    {
        float lerp = 0f;
        float maxLerp = 0.6f;
        float minLerp = 0.2f;
        float speed = 4f; // Pulse speed

        while (true)
        {
            // Ramp up to max brightness
            while (lerp < maxLerp)
            {
                lerp += Time.deltaTime * speed;
                if (lerp >= maxLerp) { lerp = maxLerp; }
                SetHitColorMaterialData(lerp, Color.white);
                yield return null;
            }
            // Ramp down to min brightness
            while (lerp > minLerp)
            {
                lerp -= Time.deltaTime * speed;
                if (lerp <= minLerp) { lerp = minLerp; }
                SetHitColorMaterialData(lerp, Color.white);
                yield return null;
            }
            yield return null;
        }
    }
}
