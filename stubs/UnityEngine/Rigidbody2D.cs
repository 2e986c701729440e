// Stand-in for UnityEngine's Rigidbody2D: keeps the body's state; MovePosition moves its transform at the next fixed step.
namespace UnityEngine
{
	public sealed class Rigidbody2D : Component
	{
		Vector2 target;

		public Vector2 velocity { get; set; }
		public float mass { get; set; } = 1f;
		public float angularDrag { get; set; } = 0.05f;
		public bool isKinematic { get; set; }
		public bool simulated { get; set; } = true;

		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}

		public void MovePosition(Vector2 position)
		{
			target = position;
			if (!EngineHost.pendingMoves.Contains(this)) EngineHost.pendingMoves.Add(this);
		}

		internal void ApplyMove()
		{
			if (!destroyed) position = target;
		}

		public void AddForce(Vector2 force) { velocity += force * (Time.fixedDeltaTime / mass); }
	}
}
