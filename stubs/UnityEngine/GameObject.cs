// Stand-in for UnityEngine's GameObject: name, active state, scene, its components and the component lookups.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal Transform transformField;
		internal bool activeSelfField = true;
		internal SceneData sceneData;
		internal bool isAsset;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, new Type[0]) { }

		public GameObject(string name, params Type[] components)
		{
			objectName = name;
			transformField = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			transformField.gameObjectField = this;
			this.components.Add(transformField);
			sceneData = EngineHost.SceneForNewObject();
			EngineHost.RegisterGameObject(this);
			foreach (Type t in components)
				if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		public Transform transform { get { return transformField; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeSelfField; } }

		public bool activeInHierarchy
		{
			get { return activeSelfField && (transformField.parentField == null || transformField.parentField.gameObjectField.activeInHierarchy); }
		}

		public Scene scene { get { return new Scene(transformField.root.gameObjectField.sceneData); } }

		public void SetActive(bool value)
		{
			if (activeSelfField == value) return;
			activeSelfField = value;
			EngineHost.RefreshTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (componentType == typeof(RectTransform) && !(transformField is RectTransform)) transformField.ReplaceWith(new RectTransform());
				return transformField;
			}
			// DisallowMultipleComponent is not checked here, so a second copy gets added; Unity
			// refuses it and returns null.
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.gameObjectField = this;
			components.Add(c);
			EngineHost.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t) return t;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			foreach (T t in GetComponentsInChildren<T>(includeInactive)) return t;
			return default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(includeInactive, list);
			return list.ToArray();
		}

		void CollectInChildren<T>(bool includeInactive, List<T> list)
		{
			if (!includeInactive && !activeInHierarchy) return;
			list.AddRange(components.OfType<T>());
			foreach (Transform child in transformField.children)
				child.gameObjectField.CollectInChildren(includeInactive, list);
		}

		public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }

		public T GetComponentInParent<T>(bool includeInactive)
		{
			for (Transform t = transformField; t != null; t = t.parentField)
			{
				if (!includeInactive && !t.gameObjectField.activeInHierarchy) continue;
				T found = t.gameObjectField.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		internal override void DestroyNow()
		{
			if (destroyed) return;
			EngineHost.DestroyGameObject(this);
		}
	}
}
