// Stand-in for UnityEngine.SceneManagement's Scene: a handle on a loaded scene.
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal readonly SceneData data;

		internal Scene(SceneData data) { this.data = data; }

		public string name { get { return data?.name; } }

		public GameObject[] GetRootGameObjects()
		{
			SceneData d = data;
			return EngineHost.AllGameObjects().Where(g => g.transformField.parentField == null && g.sceneData == d).ToArray();
		}
	}
}
