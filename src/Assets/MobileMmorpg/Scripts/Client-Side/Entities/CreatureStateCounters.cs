/*
 * Holds nine integer counters for one creature, each starting at zero, and can be built empty or
 * as a copy of another instance. The class is marked Serializable, so Unity can save its public
 * fields and show them in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class CreatureStateCounters
{
    public int PhysicalImmuneRefCounter = 0;
    public int InvulnerableRefCounter = 0;
    public int InvisibleRefCounter = 0;
    public int MagicImmuneRefCounter = 0;
    public int CanMoveRefCounter = 0;
    public int CanAttackRefCounter = 0;
    public int CanCastSpellRefCounter = 0;
    public int HealthRegenStopRefCounter = 0;
    public int ManaRegenStopRefCounter = 0;

    public CreatureStateCounters()
    {

    }

    /// <summary>
    /// Copies each counter value field by field from copyFrom, so later changes to either instance
    /// leave the other untouched. A null copyFrom throws NullReferenceException on the first read.
    /// </summary>
    public CreatureStateCounters(CreatureStateCounters copyFrom)
    {
        this.PhysicalImmuneRefCounter = copyFrom.PhysicalImmuneRefCounter;
        this.InvulnerableRefCounter = copyFrom.InvulnerableRefCounter;
        this.InvisibleRefCounter = copyFrom.InvisibleRefCounter;
        this.MagicImmuneRefCounter = copyFrom.MagicImmuneRefCounter;
        this.CanMoveRefCounter = copyFrom.CanMoveRefCounter;
        this.CanMoveRefCounter = copyFrom.CanMoveRefCounter;
        this.CanAttackRefCounter = copyFrom.CanAttackRefCounter;
        this.CanCastSpellRefCounter = copyFrom.CanCastSpellRefCounter;
        this.HealthRegenStopRefCounter = copyFrom.HealthRegenStopRefCounter;
        this.ManaRegenStopRefCounter = copyFrom.ManaRegenStopRefCounter;
    }
}
