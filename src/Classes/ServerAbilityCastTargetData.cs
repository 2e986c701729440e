/*
 * Describes one ability cast: the casting creature, the object and point it aims at, the active
 * combo, and an optional fixed level when not null.
 */
using UnityEngine;

namespace AlsaRa.Server
{
    public class ServerAbilityCastTargetData
    {
        public Creature Caster;
        public WorldServerObject TargetObject;
        public Vector2 TargetLocation;
        public ComboHotkeyId ActiveCombo;
        public int? UseSpecificLevel;
    }
}
