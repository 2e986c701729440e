/*
 * Declares an ability script that adds nothing beyond its base class.
 */
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class DesolateScript : BaseScript
    {

    }

}
