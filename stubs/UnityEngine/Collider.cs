// Stand-in for UnityEngine's Collider: a 3D collider that keeps its state.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}
}
