// Stand-in for UnityEngine's Collision2D: what a 2D collision message carries (made by the host, as Unity's physics would).
namespace UnityEngine
{
	public class Collision2D
	{
		public Collision2D(Collider2D collider, Collider2D otherCollider)
		{
			this.collider = collider;
			this.otherCollider = otherCollider;
		}

		public Collider2D collider { get; }
		public Collider2D otherCollider { get; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}
}
