// Stand-in for UnityEngine's legacy Input: answers the keys the host pressed for the current frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> current = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> previous = new HashSet<KeyCode>();

		internal static void BeginFrame()
		{
			previous.Clear();
			previous.UnionWith(current);
			current.Clear();
			current.UnionWith(pending);
			pending.Clear();
		}

		internal static void Reset()
		{
			pending.Clear();
			current.Clear();
			previous.Clear();
		}

		/// <summary>
		/// GetKeyDown is true on every frame the key is held, unlike Unity, where it is true only
		/// on the frame the key goes down.
		/// </summary>
		public static bool GetKey(KeyCode key) { return current.Contains(key); }

		public static bool GetKeyDown(KeyCode key) { return current.Contains(key); }

		public static bool GetKeyUp(KeyCode key) { return previous.Contains(key) && !current.Contains(key); }

		public static float GetAxis(string axisName)
		{
			switch (axisName)
			{
				case "Horizontal": return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
				case "Vertical": return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1f : 0f);
				default: return 0f;
			}
		}

		/// <summary>
		/// Always false in this stub, unlike Unity, which reports the press of the configured
		/// button.
		/// </summary>
		public static bool GetButtonDown(string buttonName) { return false; }
	}
}
