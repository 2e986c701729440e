// Stand-in for UnityEngine's MeshCollider: a collider shaped by a mesh.
namespace UnityEngine
{
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
	}
}
