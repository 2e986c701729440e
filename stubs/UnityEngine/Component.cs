// Stand-in for UnityEngine's Component: the part attached to a GameObject, forwarding lookups to it.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectField;

		public GameObject gameObject { get { return gameObjectField; } }
		public Transform transform { get { return gameObjectField.transformField; } }
		public string tag { get { return gameObjectField.tag; } set { gameObjectField.tag = value; } }

		internal override string GetName() { return gameObjectField != null ? gameObjectField.name : objectName; }
		internal override void SetName(string value) { if (gameObjectField != null) gameObjectField.name = value; else objectName = value; }

		public bool CompareTag(string tag) { return gameObjectField.CompareTag(tag); }

		public T GetComponent<T>() { return gameObjectField.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObjectField.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObjectField.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return gameObjectField.GetComponents(type); }
		public T GetComponentInChildren<T>() { return gameObjectField.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return gameObjectField.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return gameObjectField.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectField.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return gameObjectField.GetComponentInParent<T>(); }
		public T[] GetComponentsInParent<T>() { return gameObjectField.GetComponentsInParent<T>(); }
		public T[] GetComponentsInParent<T>(bool includeInactive) { return gameObjectField.GetComponentsInParent<T>(includeInactive); }

		internal override void DestroyNow()
		{
			if (destroyed) return;
			if (this is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			EngineHost.DestroyComponent(this);
		}
	}
}
