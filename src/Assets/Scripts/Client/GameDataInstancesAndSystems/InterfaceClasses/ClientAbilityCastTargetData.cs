/*
 * Carries an ability cast's caster, target point and target object.
 */
using UnityEngine;

public class ClientAbilityCastTargetData
{
    public GameObject Caster;
    public Vector2 TargetLocation;
    public GameObject TargetObject;
}
