// Stand-in for UnityEngine's Collider2D: a 2D collider that keeps its state; its bounds follow its transform.
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }

		internal virtual Vector2 Size { get { return Vector2.zero; } }

		public Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				return new Bounds(transform.TransformPoint(offset), new Vector3(Size.x * Mathf.Abs(scale.x), Size.y * Mathf.Abs(scale.y), 0f));
			}
		}
	}
}
