/*
 * Flies a stone from its position to a target creature on a sine arc, then deals a percentage of
 * the target's maximum health as physical damage, calls Hurt and destroys itself. Throw must run
 * before the first Update.
 */
using UnityEngine;

namespace AlsaRa.Server {
    public class StoneThrow : MonoBehaviour {
        public float Speed = 6f;
        public float ArcHeight = 1.5f;
        public float DamagePercentOfMaxHealth = 20f;

        private Creature Target;
        private Vector3 StartPosition;
        private float FlightTime;
        private float Progress;

        public void Throw (Creature target) {
            Target = target;
            StartPosition = transform.position;
            // Flight time is distance over speed: 3 units at 6 gives 0.5 seconds.
            FlightTime = Vector2.Distance (StartPosition, target.Position) / Speed;
            Progress = 0f;
        }

        private void Update () {
            Progress += Time.deltaTime / FlightTime;
            if (Progress > 1f) {
                Progress = 1f;
            }

            // Lerps toward where the target is now, so the stone follows a moving target.
            var position = Vector3.Lerp (StartPosition, Target.transform.position, Progress);
            position.y += ArcHeight * Mathf.Sin (Progress * Mathf.PI);
            transform.position = position;

            if (Progress >= 1f) {
                Target.ReceiveDamageSource (Helper.Percent (Target.Attributes.MaxHealth, DamagePercentOfMaxHealth), null, DamageType.Physical);
                Target.Hurt ();
                Destroy (gameObject);
            }
        }
    }
}
