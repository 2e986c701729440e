// Stand-in for UnityEngine's Physics, Ray and RaycastHit: no 3D simulation, so raycasts hit nothing.
namespace UnityEngine
{
	public static class Physics
	{
		/// <summary>
		/// Always empty here; Unity returns every collider the ray crosses.
		/// </summary>
		public static RaycastHit[] RaycastAll(Ray ray) { return new RaycastHit[0]; }

		public static void IgnoreCollision(Collider collider1, Collider collider2) { }
	}

	public struct Ray
	{
		public Vector3 origin { get; set; }
		public Vector3 direction { get; set; }

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector2 textureCoord { get; internal set; }
	}
}
