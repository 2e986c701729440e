// Stand-in for UnityEngine's Sprite: a sprite asset (type only; nothing reads its texture).
namespace UnityEngine
{
	public class Sprite : Object
	{
	}
}
