/*
 * Base for scene objects that face left or right by setting the y rotation of a visuals root:
 * Right gives 180 degrees and any other direction 0.
 */
using UnityEngine;

[ExecuteInEditMode]
public abstract class WorldClientObject : MonoBehaviour
{
    public GameObject VisualsRoot;
    public bool FlipX;

    void Reset()
    {
    }

    public virtual void FaceDirection(CreatureForwardDirectionId id)
    {
        if (VisualsRoot != null)
        {
            Vector3 euler = VisualsRoot.transform.localRotation.eulerAngles;

            if (id == CreatureForwardDirectionId.Right)
                euler.y = 180;
            else
                euler.y = 0;

            // FlipX swaps the two angles, so Right gives 0 and Left 180.
            if (FlipX)
            {
                if (euler.y == 180)
                {
                    euler.y = 0;
                }
                else
                {
                    euler.y = 180;
                }
            }
            VisualsRoot.transform.localRotation = Quaternion.Euler(euler);
        }
    }

    /// <summary>
    /// Static version for any GameObject; it never applies FlipX and, unlike the instance method,
    /// does not check for null.
    /// </summary>
    public static void FaceDirection(GameObject root,CreatureForwardDirectionId id)
    {
        Vector3 euler = root.transform.localRotation.eulerAngles;

        if (id == CreatureForwardDirectionId.Right)
            euler.y = 180;
        else
            euler.y = 0;

        root.transform.localRotation = Quaternion.Euler(euler);
    }
}
