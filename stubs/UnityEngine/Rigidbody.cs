// Stand-in for UnityEngine's Rigidbody: keeps the body's state.
namespace UnityEngine
{
	public sealed class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public float mass { get; set; } = 1f;
		public float angularDrag { get; set; } = 0.05f;
		public bool isKinematic { get; set; }
		public bool detectCollisions { get; set; } = true;

		/// <summary>
		/// Sets the velocity now. Unity adds the force at the physics step.
		/// </summary>
		public void AddForce(Vector3 force) { velocity += force * (Time.fixedDeltaTime / mass); }
	}
}
