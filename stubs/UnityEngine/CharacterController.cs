// Stand-in for UnityEngine's CharacterController: Move shifts the transform (no collisions here).
namespace UnityEngine
{
	public class CharacterController : Collider
	{
		public CollisionFlags Move(Vector3 motion)
		{
			transform.position += motion;
			return CollisionFlags.None;
		}
	}

	public enum CollisionFlags
	{
		None = 0
	}
}
