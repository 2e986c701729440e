/*
 * Declares an ability script type that adds only a private creature field to BaseScript.
 */
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class PhantomScript : BaseScript
    {
        private Creature CreatureRef = null;
    }
}
