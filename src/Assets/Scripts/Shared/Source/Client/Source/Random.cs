using System;
using UnityEngine;
using AlsaRa.Server;


/// <summary>
/// Struct for generating seeded random rolls
/// </summary>
public struct RandomChance {

    private bool IsSeeded;

    bool[] PredeterminedRolls; // true = success, false = failure
    int NextRollIndex;

    /// <summary>
    /// Exactly one slot is true, so each run of capacity rolls has exactly one success. For
    /// example, capacity 4 gives one success in every four rolls, at a random position.
    /// </summary>
    void Seed(int capacity) {
        PredeterminedRolls = new bool[capacity];
        // The index comes from an int range with an exclusive max, so it is always in 0 to
        // capacity-1.
        PredeterminedRolls[RandomNumber.Range(0, capacity)] = true;
        NextRollIndex = 0;
        IsSeeded = true;
    }

    /// <summary>
    /// Only works if sure one roll is incremental to other
    /// </summary>
    public bool Roll() {

        // Once every slot has been consumed, reseed with the same length so a new run starts with
        // its own single success.
        if (!IsSeeded || (NextRollIndex >= PredeterminedRolls.Length)) {
            Seed(PredeterminedRolls.Length);
        }

        return PredeterminedRolls[NextRollIndex++];
    }
}

/// <summary>
/// Static class for random number generation
/// </summary>
public static class RandomNumber {

    /// <summary>
    /// Masking to the low 31 bits keeps the int cast non-negative, which is the seed range
    /// System.Random accepts.
    /// </summary>
    static System.Random Rng = new System.Random((int)(DateTime.Now.Ticks & 0x7FFFFFFF));

    /// <summary>
    /// Returns random float and we are aware about min>max possibility, see Unity all over the place in dev kit -.-
    /// </summary>
    public static float Range(float min, float max)
    { 
        // This only logs. The value is still computed, so min greater than max gives a result
        // between max and min.
        if (min >= max)
        {
            GameServerHelpers.Log("you are trying to get a random float with a min greater than the max");
        }
        // NextDouble is in [0,1), so min 2 and max 5 gives a value in [2,5). When min equals max
        // the result is min.
        return (float) (min + RandomNumber.Rng.NextDouble() * (max - min));
    }

    /// <summary>
    /// Returns random int from min to max-1 would return between 1 and 3
    /// </summary>
    public static int Range(int min, int max)
    {
        // Max is exclusive, so Range(1,4) returns 1, 2 or 3. Next throws if min is greater than
        // max.
        return RandomNumber.Rng.Next(min, max);
    }

    /// <summary>
    /// To roll a 'dice where you can lose'
    /// </summary>
    /// <param name="chanceToSucceed">The higher the value the more chances to return true, see: 0 means total fail, 100 for exitus and betwen values are obvious</param>
    public static bool RollHundrentPercentChance(int chanceToSucceed) {

        // The int overload excludes max, so the roll is 0 to 100 inclusive, which is 101 outcomes.
        int randomRoll = UnityEngine.Random.Range(0, 101); // always return in the int version the numbers plus max 

        // Only rolls 1 through chanceToSucceed succeed. A chance of 0 never succeeds, and 30
        // succeeds on 30 of the 101 outcomes.
        if (randomRoll <= chanceToSucceed && randomRoll > 0) // latter condition is so that even in super fail case of roll 0% chance of sucess  there has to be a roll greater than 0
        {
            return true;
        }
        else {
            return false;
        }
    }
}
