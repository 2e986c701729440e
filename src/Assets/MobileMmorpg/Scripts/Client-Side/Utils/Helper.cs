/*
 * Static helpers used by the settings and trap code: clamping, percentages, terrain height, 2D
 * distance between objects, gathering components from a hierarchy, odd checks, and turning enum
 * names into display text. None of them keep state between calls.
 */
using AlsaRa.Server;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public static class Helper
{
    /// <summary>
    /// The max limit is applied before the min limit, so if min is greater than max the result is
    /// min. For example, Clamp(5, 10, 0) first gives 0, then 10.
    /// </summary>
    public static float Clamp(float value, float min, float max)
    {
        value = (value > max) ? max : value;
        value = (value < min) ? min : value;

        return value;
    }

    public static void Clamp(ref float value, float min, float max)
    {
        value = (value > max) ? max : value;
        value = (value < min) ? min : value;
    }

    /// <summary>
    /// Returns the product over 100, for example Percent(200, 15) is 30.
    /// </summary>
    public static float Percent(float value, int percent)
    {
        return (percent * value) / 100.0f;
    }
    
    public static float Percent(float value, float percent)
    {
        return (percent * value) / 100.0f;
    }
    
    /// <summary>
    /// The cast truncates toward zero: Percent(7, 50) is 3, and Percent(-7, 50) is -3.
    /// </summary>
    public static int Percent(int value, int percent)
    {
        return (int)((percent * (float)value) / 100.0f);
    }

    /// <summary>
    /// Needs an active terrain. SampleHeight is relative to the terrain, so the terrain's own y
    /// position is added to get a world height.
    /// </summary>
    public static Vector3 GetTerrainHeight(Vector3 position)
    {
        return new Vector3(position.x, Terrain.activeTerrain.SampleHeight(position) + Terrain.activeTerrain.transform.position.y, position.z);
    }

    static void Swap<T>(ref T a, ref T b)
    {
        var temp = a;
        a = b;
        b = temp;
    }

    /// <summary>
    /// Measures only x and y, so any difference in z is ignored.
    /// </summary>
    public static float Distance(GameObject left, GameObject right)
    {
        return Vector2.Distance(new Vector2(left.transform.position.x, left.transform.position.y), new Vector2(right.transform.position.x, right.transform.position.y));
    }

    /// <summary>
    /// Depth-first, with each parent before its children. A component is collected only if its own
    /// object is activeSelf, but the search still walks into inactive objects, so an active child
    /// under an inactive parent is still added.
    /// </summary>
    public static void RecursiveBuild<T>(Transform child, List<T> allExportableObjects) where T : MonoBehaviour
    {
        if (child.gameObject.activeSelf == true)
        {
            var compoUI = child.GetComponent<T>();

            if (compoUI != null)
            {
                allExportableObjects.Add(compoUI);
            }
        }

        for (int i = 0; i < child.childCount; i++)
        {
            RecursiveBuild(child.GetChild(i), allExportableObjects);
        }
    }

    /// <summary>
    /// Negative odd numbers also return true, because -3 % 2 is -1.
    /// </summary>
    public static bool IsOdd(int value)
    {
        return value % 2 != 0;
    }

    /// <summary>
    /// Puts a space before every capital after the first character, so "LeftShift" becomes "Left
    /// Shift" and "ABC" becomes "A B C". An empty string throws at words[0].
    /// </summary>
    public static string AddSpaceAfterCapitalLetter(string words)
    {
        var final = string.Empty;

        final += words[0].ToString();

        for (int i = 1; i < words.Length; i++)
        {
            if (char.IsUpper(words[i]))
            {
                final += " ";
            }

            final += words[i].ToString();
        }

        return final;
    }
}
