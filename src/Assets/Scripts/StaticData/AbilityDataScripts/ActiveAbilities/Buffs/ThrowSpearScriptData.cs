/*
 * Spear throw data. It holds a projectile prefab and type, stored flat and percent damage, and a
 * range that defaults to float.MaxValue.
 */
using UnityEngine;

public class ThrowSpearScriptData : BaseScriptData {

    public GameObject ProjectilePrefab;
    public ProjectileType ThrowType;

    [AbstractStorageField]
    public int DamageFlat = 0;
    
    [AbstractStorageField]
    public int DamagePercent = 100;

    public float Range = float.MaxValue;
   

    public override string GetTooltipDescription()
    {
        string toReturn = string.Empty;
        // A zero flat damage selects percent mode, so with DamagePercent 100 the text reads Weapon
        // Damage: 100%. Any other flat value is shown as a plain number instead.
        if (this.DamageFlat == 0)
        {
            toReturn += "\nWeapon Damage: " + this.DamagePercent.ToString() + "%";
        }
        else
        {
            toReturn += "\nWeapon Damage: " + this.DamageFlat.ToString();
        }
       

        return toReturn;
    }
}
