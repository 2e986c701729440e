// Stand-in for UnityEngine.SceneManagement's SceneManager: loads scenes by calling the builders the host registered.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		static readonly List<SceneData> loaded = new List<SceneData>();
		static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
		static SceneData active;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static event Action<Scene> sceneUnloaded;

		internal static SceneData ActiveSceneData
		{
			get
			{
				if (active == null)
				{
					active = new SceneData("");
					loaded.Add(active);
				}
				return active;
			}
		}

		public static int sceneCount { get { return loaded.Count; } }

		public static Scene GetSceneAt(int index) { return new Scene(loaded[index]); }

		[Obsolete("Use SceneManager.sceneCount and SceneManager.GetSceneAt(int index) to loop the all scenes instead.")]
		public static Scene[] GetAllScenes() { return loaded.Select(s => new Scene(s)).ToArray(); }

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

		// Like Unity, the load happens at the start of the next frame.
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			operations.Add(new AsyncOperation(() => Load(sceneName, mode), true));
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			AsyncOperation op = new AsyncOperation(() => Load(sceneName, mode), false);
			operations.Add(op);
			return op;
		}

		/// <summary>
		/// Unloading the only loaded scene goes ahead in this stub, while Unity refuses to unload
		/// the last loaded scene.
		/// </summary>
		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			SceneData scene = loaded.FirstOrDefault(s => s.name == sceneName);
			if (scene == null)
			{
				Debug.LogError("Scene to unload is invalid: " + sceneName);
				return null;
			}
			AsyncOperation op = new AsyncOperation(() => Unload(scene), true);
			operations.Add(op);
			return op;
		}

		internal static void ProcessOperations()
		{
			foreach (AsyncOperation op in operations.ToArray())
			{
				op.Advance();
				if (op.isDone) operations.Remove(op);
			}
		}

		static void Load(string sceneName, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
				foreach (SceneData s in loaded.ToArray()) Unload(s);
			SceneData scene = new SceneData(sceneName);
			loaded.Add(scene);
			if (mode == LoadSceneMode.Single || active == null) active = scene;
			EngineHost.building = scene;
			try
			{
				// A name with no registered builder still gives an empty loaded scene without an
				// error, unlike Unity, which logs an error for a scene missing from the build
				// settings.
				if (EngineHost.sceneBuilders.TryGetValue(sceneName, out Action builder)) builder();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			finally
			{
				EngineHost.building = null;
			}
			Console.WriteLine("[Scene] loaded " + sceneName);
			EngineHost.ActivateBuilt();
			sceneLoaded?.Invoke(new Scene(scene), mode);
		}

		static void Unload(SceneData scene)
		{
			foreach (GameObject root in new Scene(scene).GetRootGameObjects()) root.DestroyNow();
			loaded.Remove(scene);
			if (active == scene) active = loaded.FirstOrDefault();
			if (scene.name != "") Console.WriteLine("[Scene] unloaded " + scene.name);
			sceneUnloaded?.Invoke(new Scene(scene));
		}

		internal static void Reset()
		{
			loaded.Clear();
			operations.Clear();
			active = null;
			sceneLoaded = null;
			sceneUnloaded = null;
		}
	}
}
