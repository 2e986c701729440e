// Stand-in for UnityEngine's Physics2D: no 2D simulation; collision pairs to ignore are not tracked.
namespace UnityEngine
{
	public static class Physics2D
	{
		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2) { }
	}
}
