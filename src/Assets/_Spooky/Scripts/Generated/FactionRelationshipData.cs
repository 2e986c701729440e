/*
 * Serializable list of faction pairs that are hostile to each other. A lookup scans the list and
 * matches a pair in either order; any pair not listed counts as friends.
 */
using System.Collections.Generic;

[System.Serializable]
public class FactionRelationshipData
{
    [System.Serializable]
    public class EnemyPairData
    {
        public FactionData FactionA;
        public FactionData FactionB;
    }

    public List<EnemyPairData> Enemies = new List<EnemyPairData>();

    public bool AreEnemies(FactionData a, FactionData b)
    {
        // A faction is never its own enemy, even if a listed pair has it on both sides.
        if (a == b)
            return false;

        for (var i = 0; i < Enemies.Count; i++)
        {
            if ((Enemies[i].FactionA == a && Enemies[i].FactionB == b) || (Enemies[i].FactionA == b && Enemies[i].FactionB == a))
                return true;
        }

        return false;
    }

    public bool AreFriends(FactionData a, FactionData b)
    {
        return AreEnemies(a, b) == false;
    }
}
