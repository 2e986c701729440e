// Stand-in for UnityEngine's MeshFilter: holds the mesh of a MeshRenderer.
namespace UnityEngine
{
	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}
}
