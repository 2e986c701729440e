// Stand-in for UnityEngine's Terrain: a flat terrain of height 0.
namespace UnityEngine
{
	public sealed class Terrain : Behaviour
	{
		public static Terrain activeTerrain { get { return FindObjectOfType<Terrain>(); } }

		public float SampleHeight(Vector3 worldPosition) { return 0f; }
	}
}
