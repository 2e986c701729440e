// Stand-in for UnityEngine's Cursor: keeps visibility (the cursor texture is not kept).
namespace UnityEngine
{
	public static class Cursor
	{
		public static bool visible { get; set; } = true;

		/// <summary>
		/// Ignores all arguments here; Unity switches the cursor image.
		/// </summary>
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
	}

	public enum CursorMode
	{
		Auto = 0
	}
}
