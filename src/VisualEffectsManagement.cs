/*
 * Pools visual effect objects per prefab: Awake makes MaxPoolItems[i] inactive copies for each
 * EffectPrefabs entry and maps each prefab to its slot index. The play calls move an instance from
 * the slot's free list to its used list, place it at a 2D location and start it. Recycle reverses
 * this, using the slot number stamped on each instance. When a free list is empty a new copy is
 * made, so a slot can grow past its configured size.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class VisualEffectsManagement : MonoBehaviour
{
	public static VisualEffectsManagement Instance;
	public GameObject[] EffectPrefabs = null;
	public int[] MaxPoolItems = null;

	[NonSerialized] private List<GameObject>[] FreeInstances;
	private List<GameObject>[] UsedInstances;
	private Dictionary<GameObject, int> PrefabIndices;

	private void Awake()
	{
		Instance = this;

		// Prefab order sets the slot index, and MaxPoolItems needs at least as many entries as
		// EffectPrefabs. A prefab listed twice makes Dictionary.Add throw.
		PrefabIndices = new Dictionary<GameObject, int>( EffectPrefabs.Length );
		FreeInstances = new List<GameObject>[EffectPrefabs.Length];
		UsedInstances = new List<GameObject>[EffectPrefabs.Length];
		for ( int i = 0; i < EffectPrefabs.Length; i++ )
		{
			FreeInstances[i] = new List<GameObject>();
			UsedInstances[i] = new List<GameObject>();

			PrefabIndices.Add( EffectPrefabs[i], i );

			for ( int p = 0; p < MaxPoolItems[i]; p++ )
			{
				// Create instance.
				GameObject instance = GameObject.Instantiate( EffectPrefabs[i] );
				instance.GetComponent<IVisualEffect>().VisualEffectManagerEffectIndex = i;
				instance.transform.parent = transform;
				// Pooled copies start inactive and far off-screen. Recycle does not move them
				// back, so a reused copy keeps its last position until a play call sets a new one.
				instance.transform.position = new Vector3( 1000000, 1000000, 0 );
				instance.SetActive( false );

				FreeInstances[i].Add( instance );
			}
		}
	}

	private void OnDestroy()
	{
		Instance = null;
	}

	public void Recycle( GameObject instance )
	{
		int prefabIndex = instance.GetComponent<IVisualEffect>().VisualEffectManagerEffectIndex;
		instance.SetActive( false );
		UsedInstances[prefabIndex].Remove( instance );
		FreeInstances[prefabIndex].Add( instance );
	}

	private void Update()
	{

	}

	private GameObject PlayEffect( int prefabIndex, Vector2 location )
	{
		GameObject instance = GetFreeInstance( prefabIndex );
		instance.SetActive( true );
		// z copies y so that depth follows vertical position; a location of (2, 5) gives (2, 5,
		// 5).
		instance.transform.position = new Vector3( location.x, location.y, location.y );
		instance.GetComponent<IVisualEffect>().BindToObject( null );
		instance.GetComponent<IVisualEffect>().Play();

		return instance;
	}

	private GameObject GetTextPrefabFromName( string prefabName )
	{
		for ( int i = 0; i < EffectPrefabs.Length; i++ )
		{
			IVisualEffect textEffect = EffectPrefabs[i].GetComponent<IVisualEffect>();

			if ( textEffect != null )
			{
				if ( textEffect.name == prefabName )
				{
					return textEffect.gameObject;
				}
			}
		}

		return null;
	}

	public GameObject PlayEffect( string prefabPath, Vector2 location )
	{
		for ( int i = 0; i < EffectPrefabs.Length; i++ )
		{
			IVisualEffect textEffect = EffectPrefabs[i].GetComponent<IVisualEffect>();

			if ( textEffect != null )
			{
				if ( textEffect.PrefabPath == prefabPath )
				{
					return PlayEffect( textEffect.gameObject, location );
				}
			}
		}

		return null;
	}

	public GameObject PlayEffect( GameObject prefab, Vector2 location )
	{
		// Throws KeyNotFoundException for a prefab that is not in EffectPrefabs.
		int prefabIndex = PrefabIndices[prefab];
		return PlayEffect( prefabIndex, location );
	}

	public GameObject PlayTextEffect( string prefabName, Vector2 location, string text )
	{
		GameObject prefab = GetTextPrefabFromName( prefabName );
		// A name with no match gives a null prefab, and the dictionary lookup then throws.
		int prefabIndex = PrefabIndices[prefab];

		GameObject instance = GetFreeInstance( prefabIndex );
		instance.SetActive( true );
		instance.transform.position = new Vector3( location.x, location.y, location.y );
		instance.GetComponent<IVisualEffect>().BindToObject( null );
		instance.GetComponent<TextVisualEffectClientObject>().Text = text;
		instance.GetComponent<IVisualEffect>().Play();

		return instance;
	}

	private GameObject GetFreeInstance( int effectIndex )
	{
		GameObject instance = null;
		if ( FreeInstances[effectIndex].Count > 0 )
		{
			// Takes from the end of the list, so the most recently recycled copy is reused first.
			instance = FreeInstances[effectIndex][FreeInstances[effectIndex].Count - 1];
			FreeInstances[effectIndex].RemoveAt( FreeInstances[effectIndex].Count - 1 );
		}
		else
		{
			instance = Instantiate( EffectPrefabs[effectIndex] );
			instance.GetComponent<IVisualEffect>().VisualEffectManagerEffectIndex = effectIndex;
			instance.transform.parent = transform;
		}

		UsedInstances[effectIndex].Add( instance );
		return instance;
	}

	public List<GameObject> GetAllInstancesOf( string prefabName )
	{
		GameObject prefab = GetTextPrefabFromName( prefabName );
		int prefabIndex = PrefabIndices[prefab];
		// Returns the live used list itself, so later plays and recycles change what the caller
		// holds.
		return UsedInstances[prefabIndex];
	}
}
