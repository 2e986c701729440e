// Stand-in for UnityEngine's Collision2D: what a 2D collision message carries (no 2D physics here, so none is made).
namespace UnityEngine
{
	public class Collision2D
	{
		public Collider2D collider { get; }
	}
}
