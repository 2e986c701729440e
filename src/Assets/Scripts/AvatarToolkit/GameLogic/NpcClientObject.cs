/*
 * Declares a subtype of CreatureClientObject that adds no members.
 */
using UnityEngine;

public class NpcClientObject : CreatureClientObject
{
}
