/*
 * Declares a subtype of WorldClientObject that adds no members.
 */
using UnityEngine;

public class SuperAbilityClientObject : WorldClientObject
{
}
