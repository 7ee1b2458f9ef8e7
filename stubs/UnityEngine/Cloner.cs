// Stand-in for Unity's engine: Instantiate. Clones a whole hierarchy and, like Unity, copies only
// serialized fields; a reference into the cloned hierarchy is pointed at its clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal class Cloner
	{
		readonly Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);

		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation, bool place)
		{
			// An original that is neither a GameObject nor a Component, such as a Material, leaves
			// source null here, and CloneObject then throws a NullReferenceException; Unity's
			// Instantiate clones such assets as well.
			GameObject source = original as GameObject;
			if (source == null && original is Component) source = ((Component)original).gameObject;
			Cloner cloner = new Cloner();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject clone = cloner.CloneObject(source, pairs);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> pair in pairs) cloner.CopyFields(pair.Key, pair.Value, pair.Key.GetType(), typeof(Component));
			if (place)
			{
				clone.transform.localPosition = position;
				clone.transform.localRotation = rotation;
			}
			foreach (KeyValuePair<Component, Component> pair in pairs) Engine.Added(pair.Value);
			return (Object)cloner.map[original];
		}

		GameObject CloneObject(GameObject source, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject clone = new GameObject(source.name);
			clone.tag = source.tag;
			clone.layer = source.layer;
			map[source] = clone;
			map[source.transform] = clone.transform;
			pairs.Add(new KeyValuePair<Component, Component>(source.transform, clone.transform));
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType());
				clone.Attach(copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childClone = CloneObject(child.gameObject, pairs);
				childClone.transform.parentTransform = clone.transform;
				clone.transform.children.Add(childClone.transform);
			}
			return clone;
		}

		void CopyFields(object source, object target, Type type, Type stop)
		{
			for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerializedField(f)) continue;
					f.SetValue(target, Convert(f.GetValue(source), f.FieldType));
				}
			}
		}

		static bool IsSerializedField(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized) return false;
			if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
			return IsSerializable(f.FieldType, true);
		}

		static bool IsSerializable(Type t, bool allowCollection)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Quaternion) || t == typeof(Color)) return true;
			if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), false);
			if (t.IsGenericType) return allowCollection && t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0], false);
			return t.IsSerializable && !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t);
		}

		object Convert(object value, Type type)
		{
			if (typeof(Object).IsAssignableFrom(type))
			{
				object mapped;
				if (value != null && map.TryGetValue(value, out mapped)) return mapped;
				return value;
			}
			if (type.IsValueType || type == typeof(string)) return value ?? "";
			if (type.IsArray)
			{
				Type element = type.GetElementType();
				Array source = (Array)value ?? Array.CreateInstance(element, 0);
				Array copy = Array.CreateInstance(element, source.Length);
				for (int i = 0; i < source.Length; i++) copy.SetValue(Convert(source.GetValue(i), element), i);
				return copy;
			}
			if (type.IsGenericType)
			{
				Type element = type.GetGenericArguments()[0];
				IList copy = (IList)Activator.CreateInstance(type);
				if (value != null) foreach (object item in (IList)value) copy.Add(Convert(item, element));
				return copy;
			}
			// A [Serializable] class: Unity never leaves one null, and each clone gets its own copy.
			object instance = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true)
				: System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			if (value != null) CopyFields(value, instance, value.GetType(), typeof(object));
			return instance;
		}
	}
}
