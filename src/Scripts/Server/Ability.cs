/*
 * Ties an ability to the creature that owns it. A passive ability is switched on for its owner at
 * Start and switched off when destroyed. The channeling calls are handed to every attached script
 * in order.
 */
namespace AlsaRa.Server
{
    public class Ability : ScriptedWorldObject
    {
        public int Level;
        public Creature CreatureOwnerRef;

        /// <summary>
        /// Set only after EnablePassive is raised, so OnDestroy raises DisablePassive only for an
        /// ability that was actually enabled.
        /// </summary>
        bool IsPassiveEnabled;

        protected override void Start()
        {
            base.Start();
            if (MyData<AbilityData>().CastMethod == SuperAbilityCastMethodId.Passive)
            {
                IsPassiveEnabled = true;
                RaiseEvent(GameServerObjectEventId.EnablePassive, new PassiveAbilityData { CreatureRef = CreatureOwnerRef });
            }
        }

        void OnDestroy()
        {
            if (IsPassiveEnabled)
            {
                IsPassiveEnabled = false;
                RaiseEvent(GameServerObjectEventId.DisablePassive, new PassiveAbilityData { CreatureRef = CreatureOwnerRef });
            }
        }

        public bool CanLeaveChannelingModeToAttack()
        {
            for (int i = 0; i < Scripts.Count; i++)
            {
                // One willing script is enough; with no scripts the answer is false.
                if (Scripts[i].CanLeaveChannelingModeToAttack())
                {
                    return true;
                }
            }
            return false;
        }

        public void StopChannelingAsSoonAsYouCan()
        {
            for (int i = 0; i < Scripts.Count; i++)
            {
                Scripts[i].StopChannelingAsSoonAsYouCan();
            }
        }

        public void OnMoveDuringChanneling()
        {
            for (int i = 0; i < Scripts.Count; i++)
            {
                Scripts[i].OnMoveDuringChanneling();
            }
        }

        public void OnStopMovingDuringChanneling()
        {
            for (int i = 0; i < Scripts.Count; i++)
            {
                Scripts[i].OnStopMovingDuringChanneling();
            }
        }
    }
}
