// Stand-in for the copying behind UnityEngine's Object.Instantiate: a deep copy of a hierarchy whose inner references point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static Object Clone(Object original)
		{
			if (!(original is GameObject) && !(original is Component))
			{
				Object copy = Shallow(original);
				copy.objectName = original.objectName + "(Clone)";
				return copy;
			}

			GameObject source = original as GameObject ?? ((Component)original).gameObjectField;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> tree = EngineHost.Subtree(source);
			foreach (GameObject go in tree)
			{
				map[go] = Shallow(go);
				foreach (Component c in go.components) map[c] = Shallow(c);
			}
			foreach (object clone in map.Values.ToList()) RemapFields(clone, map);

			GameObject root = (GameObject)map[source];
			Transform t = root.transformField;
			root.objectName = source.objectName + "(Clone)";
			root.sceneData = EngineHost.SceneForNewObject();
			t.parentField = null;
			t.position = source.transformField.position;
			t.rotation = source.transformField.rotation;
			foreach (GameObject go in tree) EngineHost.RegisterClone((GameObject)map[go]);
			EngineHost.RefreshTree(root);
			return (Object)map[original];
		}

		static Object Shallow(Object original)
		{
			// Every field is copied, private and unserialized ones too, where Unity's Instantiate
			// carries over only serialized fields.
			Object copy = original.CloneShallow();
			copy.AfterClone();
			return copy;
		}

		static FieldInfo[] Fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out FieldInfo[] fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
			return fieldCache[type] = list.ToArray();
		}

		static void RemapFields(object clone, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(clone.GetType()))
			{
				if (f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType == typeof(string)) continue;
				object value = f.GetValue(clone);
				object remapped = Remap(value, map);
				if (!ReferenceEquals(value, remapped)) f.SetValue(clone, remapped);
			}
		}

		// References into the copied hierarchy point at the copies; lists, arrays and serializable data objects are copied.
		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value is Delegate) return value;
			if (map.TryGetValue(value, out object mapped)) return mapped;
			if (value is Object) return value;
			Type type = value.GetType();
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				map[value] = copy;
				if (!type.GetElementType().IsValueType)
					for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				map[value] = copy;
				foreach (object item in (IList)value) copy.Add(Remap(item, map));
				return copy;
			}
			if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(Dictionary<,>) || type.GetGenericTypeDefinition() == typeof(HashSet<>)))
				return map[value] = Activator.CreateInstance(type, value);
			if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System"))
			{
				object copy = memberwiseClone.Invoke(value, null);
				map[value] = copy;
				RemapFields(copy, map);
				return copy;
			}
			return value;
		}
	}
}
