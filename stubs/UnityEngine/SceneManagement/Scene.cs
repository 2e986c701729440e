// Stand-in for UnityEngine.SceneManagement's Scene: a handle on a loaded scene.
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal readonly SceneData data;

		internal Scene(SceneData data) { this.data = data; }

		public string name { get { return data?.name; } }

		public bool isLoaded { get { return data != null && data.isLoaded; } }

		public bool IsValid() { return data != null; }

		public GameObject[] GetRootGameObjects()
		{
			SceneData d = data;
			return EngineHost.AllGameObjects().Where(g => g.transformField.parentField == null && g.sceneData == d).ToArray();
		}

		public static bool operator ==(Scene a, Scene b) { return a.data == b.data; }
		public static bool operator !=(Scene a, Scene b) { return a.data != b.data; }
		public override bool Equals(object other) { return other is Scene s && s.data == data; }
		public override int GetHashCode() { return data == null ? 0 : data.GetHashCode(); }
	}
}
