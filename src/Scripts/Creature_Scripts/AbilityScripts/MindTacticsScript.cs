/*
 * Declares an ability script type that adds nothing to BaseScript.
 */
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class MindTacticsScript : BaseScript
    {
               
    }
}
