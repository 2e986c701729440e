/*
 * Holds only an outline material reference set in the inspector.
 */
using UnityEngine;

public class DefaultMeshEffects : MonoBehaviour {

    public Material OutlineMaterial;
}
