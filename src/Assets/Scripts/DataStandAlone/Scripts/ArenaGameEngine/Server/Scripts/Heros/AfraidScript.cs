using UnityEngine;

namespace AlsaRa.Server
{
    /// <summary>
    /// Blocks the creature's attacks for Timer seconds, then lifts the block and removes itself.
    /// </summary>
    public class AfraidScript : MonoBehaviour
    {
        public float Timer;
        private Creature CreatureRef;

        void Start()
        {
            CreatureRef = GetComponent<Creature>();
            CreatureRef.AddModifiedState(ModifiedStateId.DisabledAttack);
        }

        void Update()
        {
            Timer -= Time.deltaTime;
            if (Timer <= 0)
            {
                CreatureRef.RemoveModifiedState(ModifiedStateId.DisabledAttack);
                // Removes only this component; the creature's GameObject stays.
                Destroy(this);
            }
        }
    }
}
