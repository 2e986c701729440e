using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    /// <summary>
    /// Declares no members; all behavior is inherited from BaseScript.
    /// </summary>
    public class EarthSlamScript : BaseScript
    {

    }

}
