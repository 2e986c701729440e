// Stand-in for UnityEngine's Object: identity, name, Unity's null semantics for destroyed objects, Instantiate, Destroy.
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int nextInstanceId;
		internal int instanceId = ++nextInstanceId;
		internal bool destroyed;
		internal bool destroyPending;
		internal string objectName = "";

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return objectName; }
		internal virtual void SetName(string value) { objectName = value; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return instanceId; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		// Instantiate

		public static Object Instantiate(Object original) { return Cloner.Clone(original); }
		/// <summary>
		/// Unity's allowDestroyingAssets is ignored in DestroyImmediate here, while Unity refuses
		/// to destroy assets unless it is true.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		internal Object CloneShallow() { return (Object)MemberwiseClone(); }

		// Called on a fresh memberwise clone: gives it its own identity.
		internal virtual void AfterClone()
		{
			instanceId = ++nextInstanceId;
			destroyed = false;
			destroyPending = false;
		}

		// Destroy

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			EngineHost.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsNull(obj)) return;
			obj.DestroyNow();
		}

		internal virtual void DestroyNow() { destroyed = true; }

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

		/// <summary>
		/// Only components are searched, so FindObjectsOfType&lt;GameObject&gt;() gives an empty
		/// array here, unlike Unity, which returns the active GameObjects.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return EngineHost.AllGameObjects().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components).OfType<T>()
				.Where(c => !(c is Behaviour b) || b.enabled).ToArray();
		}
	}
}
