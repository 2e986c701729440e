using UnityEngine;

/// <summary>
/// Holds inspector references only; its Start and Update are empty, so this component does nothing
/// by itself.
/// </summary>
public class SkinRendererOnRT : SingletonMonoBehaviour<SkinRendererOnRT>
{
	public string SaveAllAtPath;
	public Camera RTCamera;
	public ArenaBattleGenerator ArenaRef;
	public GameObject HumanSkeleton;
	public GameObject AnimalSkeleton;
	public GameObject PrefabRef;

	public Vector3 SpawnLocationOffset;

	// Use this for initialization
	void Start ()
	{
		
	}

	// Update is called once per frame
	void Update ()
	{
		
	}
}
