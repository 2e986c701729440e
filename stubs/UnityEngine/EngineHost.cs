// Stand-in for the part of the Unity engine that runs the player loop: the host's entry (frames, scenes, resources, keys) and the object bookkeeping.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		static readonly List<GameObject> gameObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> timedDestroys = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Rigidbody2D> pendingMoves = new List<Rigidbody2D>();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> messageCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		internal static SceneData building;
		internal static readonly List<GameObject> built = new List<GameObject>();
		static float fixedAccumulator;

		public static bool QuitRequested { get; internal set; }

		public static void RegisterScene(string name, Action builder) { sceneBuilders[name] = builder; }

		// A GameObject (or a component's GameObject) registered here becomes a prefab asset: it leaves its scene and the frame loop.
		public static void RegisterResource(string path, Object asset)
		{
			resources[path] = asset;
			GameObject go = asset as GameObject ?? (asset as Component)?.gameObjectField;
			if (go == null || go.isAsset) return;
			foreach (GameObject g in Subtree(go))
			{
				g.isAsset = true;
				gameObjects.Remove(g);
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>())
				{
					Deactivate(mb);
					mb.StopAllCoroutines();
					behaviours.Remove(mb);
				}
			}
			go.sceneData = null;
		}

		public static void PressKeys(params KeyCode[] keys) { Input.pending.UnionWith(keys); }

		public static void Frame(float deltaTime)
		{
			Time.BeginFrame(deltaTime);
			Input.BeginFrame();
			SceneManager.ProcessOperations();
			RunStarts();

			fixedAccumulator += Time.deltaTime;
			// Catch-up steps are not capped here, whereas Unity limits the time fed to fixed steps
			// by Time.maximumDeltaTime.
			while (Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				float frameDelta = Time.deltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				CallAll("FixedUpdate");
				foreach (Rigidbody2D body in pendingMoves.ToArray()) body.ApplyMove();
				pendingMoves.Clear();
				Time.deltaTime = frameDelta;
			}

			CallAll("Update");
			foreach (MonoBehaviour mb in behaviours.ToArray())
				foreach (Coroutine c in mb.coroutines.ToArray())
					if (c.Ready()) c.Step();
			CallAll("LateUpdate");
			ProcessDestroys();
		}

		public static void Reset()
		{
			foreach (GameObject go in gameObjects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			gameObjects.Clear();
			behaviours.Clear();
			sceneBuilders.Clear();
			resources.Clear();
			destroyQueue.Clear();
			timedDestroys.Clear();
			pendingMoves.Clear();
			building = null;
			built.Clear();
			fixedAccumulator = 0f;
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
			SceneManager.Reset();
			Screen.Reset();
			QualitySettings.Reset();
			Cursor.visible = true;
		}

		// Objects

		internal static void RegisterGameObject(GameObject go)
		{
			gameObjects.Add(go);
			if (building != null) built.Add(go);
		}

		// After a scene builder: Awake and OnEnable for what it made, in the order it made them.
		internal static void ActivateBuilt()
		{
			GameObject[] list = built.ToArray();
			built.Clear();
			foreach (GameObject go in list)
				foreach (Component c in go.components.ToArray())
					if (!go.destroyed) Activate(c);
		}

		internal static void RegisterClone(GameObject go)
		{
			go.isAsset = false;
			RegisterGameObject(go);
			behaviours.AddRange(go.components.OfType<MonoBehaviour>());
		}

		internal static IEnumerable<GameObject> AllGameObjects() { return gameObjects.ToArray(); }

		internal static SceneData SceneForNewObject() { return building ?? SceneManager.ActiveSceneData; }

		internal static List<GameObject> Subtree(GameObject go)
		{
			List<GameObject> list = new List<GameObject> { go };
			for (int i = 0; i < list.Count; i++)
				foreach (Transform child in list[i].transformField.children) list.Add(child.gameObjectField);
			return list;
		}

		internal static void ComponentAdded(Component c)
		{
			if (c.gameObjectField.isAsset) return;
			if (c is MonoBehaviour mb) behaviours.Add(mb);
			if (building == null && c.gameObjectField.activeInHierarchy) Activate(c);
		}

		// Sends Awake/OnEnable or OnDisable to every component of the hierarchy whose active state no longer matches.
		internal static void RefreshTree(GameObject root)
		{
			foreach (GameObject go in Subtree(root))
				foreach (Component c in go.components.ToArray())
				{
					if (go.activeInHierarchy)
					{
						if (building == null) Activate(c);
					}
					else if (c is MonoBehaviour mb)
					{
						Deactivate(mb);
						mb.StopAllCoroutines();
					}
				}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || !b.gameObjectField.activeInHierarchy) return;
			if (b.enabledField)
			{
				if (building == null) Activate(mb);
			}
			else Deactivate(mb);
		}

		static void Activate(Component c)
		{
			if (!(c is MonoBehaviour mb) || mb.destroyed || mb.gameObjectField.isAsset || !mb.gameObjectField.activeInHierarchy) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake");
			}
			if (mb.enabledField && !mb.live && !mb.destroyed && mb.gameObjectField.activeInHierarchy)
			{
				mb.live = true;
				Send(mb, "OnEnable");
			}
		}

		static void Deactivate(MonoBehaviour mb)
		{
			if (!mb.live) return;
			mb.live = false;
			Send(mb, "OnDisable");
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (t > 0f) timedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
			else if (!obj.destroyPending)
			{
				obj.destroyPending = true;
				destroyQueue.Add(obj);
			}
		}

		static void ProcessDestroys()
		{
			foreach (var pair in timedDestroys.ToArray())
				if (pair.Value <= Time.time)
				{
					timedDestroys.Remove(pair);
					destroyQueue.Add(pair.Key);
				}
			while (destroyQueue.Count > 0)
			{
				Object[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object obj in batch) obj.DestroyNow();
			}
		}

		internal static void DestroyGameObject(GameObject root)
		{
			List<GameObject> tree = Subtree(root);
			foreach (GameObject go in tree)
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>())
				{
					Deactivate(mb);
					mb.StopAllCoroutines();
				}
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour mb)
					{
						if (mb.awoken) Send(mb, "OnDestroy");
						behaviours.Remove(mb);
					}
					c.destroyed = true;
				}
				go.destroyed = true;
				gameObjects.Remove(go);
			}
			Transform parent = root.transformField.parentField;
			if (parent != null) parent.children.Remove(root.transformField);
		}

		internal static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				Deactivate(mb);
				mb.StopAllCoroutines();
				if (mb.awoken) Send(mb, "OnDestroy");
				behaviours.Remove(mb);
			}
			c.destroyed = true;
			c.gameObjectField.components.Remove(c);
		}

		// Messages

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.live && !mb.started) DoStart(mb);
		}

		static void DoStart(MonoBehaviour mb)
		{
			mb.started = true;
			if (Send(mb, "Start") is IEnumerator routine && mb.gameObjectField.activeInHierarchy) mb.StartCoroutine(routine);
		}

		static void CallAll(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (!mb.live || mb.destroyed) continue;
				if (!mb.started) DoStart(mb);
				if (mb.live && !mb.destroyed) Send(mb, message);
			}
		}

		// The most derived parameterless method of that name, private ones too, as Unity finds its messages.
		internal static MethodInfo FindMessage(Type type, string name)
		{
			var key = new KeyValuePair<Type, string>(type, name);
			if (messageCache.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0);
			messageCache[key] = found;
			return found;
		}

		internal static object Send(MonoBehaviour mb, string message)
		{
			MethodInfo m = FindMessage(mb.GetType(), message);
			if (m == null) return null;
			try
			{
				return m.Invoke(mb, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}
	}
}
