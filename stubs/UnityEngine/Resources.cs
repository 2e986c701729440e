// Stand-in for UnityEngine's Resources: answers the assets the host registered with EngineHost.RegisterResource.
namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path)
		{
			EngineHost.resources.TryGetValue(path, out Object asset);
			return asset;
		}

		public static T Load<T>(string path) where T : Object
		{
			Object asset = Load(path);
			if (asset is GameObject go && typeof(Component).IsAssignableFrom(typeof(T))) return go.GetComponent<T>();
			return asset as T;
		}

		public static AsyncOperation UnloadUnusedAssets() { return AsyncOperation.Done(); }
	}
}
