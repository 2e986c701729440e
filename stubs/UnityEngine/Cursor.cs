// Stand-in for UnityEngine's Cursor: keeps visibility and the cursor texture set.
namespace UnityEngine
{
	public static class Cursor
	{
		public static bool visible { get; set; } = true;

		internal static Texture2D texture;

		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { Cursor.texture = texture; }
	}

	public enum CursorMode
	{
		Auto = 0,
		ForceSoftware = 1
	}
}
