/*
 * Serializable world object type that adds nothing to WorldServerObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AlsaRa.Server
{
    [System.Serializable]
    public class EnviromentObject : WorldServerObject
    {
    }
}
