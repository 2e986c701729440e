// Stand-in for spine-unity's Spine.Unity.SpineSlot (inspector attribute marking a slot name field).
using System;

namespace Spine.Unity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SpineSlot : Attribute
    {
    }
}
