namespace AlsaRa.Server {
    /// <summary>
    /// Per-slot runtime state of an ability. Counters, cooldown and level live here, apart from the
    /// shared DataRef.
    /// </summary>
    public class MemorizedAbility
    {
        public AbilityData DataRef;
        public int ChargesUsed;
        public float LastTimeAbilityUsed;
        public int Charges;
        public int SlotIndex;
        public bool IsSlotUsed; //if we have empty slot that came from mouse drop, this could be used to indicate it has a blank slot, but is usable (ie: cooldown indicator)
        public float CooldownInSecondsRemaining;
        public Ability PassiveAbilityRef;
        public int SkillLevel; //ie: lvl 1, for each lvl, it could have a particular cooldown
    }
}
