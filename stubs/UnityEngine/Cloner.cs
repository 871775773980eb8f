// Part of the stand-in for the Unity engine: the deep copy behind Object.Instantiate. Engine parts
// copy all their fields, scripts their serialized ones; references into the copied hierarchy point
// at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			var source = original as GameObject ?? (original as Component)?.gameObject;
			// Anything that is neither a GameObject nor a component gives null here, unlike Unity,
			// which also copies assets such as materials.
			if (!source) return null;
			var map = new Dictionary<Object, Object>();
			var root = CopyTree(source.transform, null, map);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = position ?? source.transform.position;
			root.transform.localRotation = rotation ?? source.transform.rotation;
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform))
				{
					CopyFields(c, pair.Value, map, 0);
					if (c is Behaviour b) ((Behaviour)pair.Value).isEnabled = b.enabled;
				}
			Engine.Refresh(root);
			return map[original];
		}

		static GameObject CopyTree(Transform source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name) { tag = source.tag, layer = source.gameObject.layer };
			go.activeSelf = source.gameObject.activeSelf;
			map[source.gameObject] = go;
			map[source] = go.transform;
			go.transform.localPosition = source.localPosition;
			go.transform.localRotation = source.localRotation;
			go.transform.localScale = source.localScale;
			if (parent != null) go.transform.Attach(parent);
			foreach (var c in source.gameObject.components)
				if (!c.destroyed && !(c is Transform)) map[c] = go.AddUnawakened(c.GetType());
			foreach (var child in source.children) CopyTree(child, go.transform, map);
			return go;
		}

		/// <summary>Copies the fields below the engine's own bookkeeping classes.</summary>
		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			for (var t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (var f in t.GetFields(Declared))
				{
					if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!engine && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serialized(f.FieldType))) continue;
					f.SetValue(to, Copy(f.GetValue(from), map, depth));
				}
			}
		}

		/// <summary>Gives a new script's empty serialized fields the values a scene load would: "", empty
		/// arrays and lists, new plain objects.</summary>
		internal static void Defaults(object target, int depth)
		{
			for (var t = target.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (var f in t.GetFields(Declared))
				{
					if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serialized(f.FieldType) || f.GetValue(target) != null) continue;
					var type = f.FieldType;
					if (type == typeof(string)) f.SetValue(target, "");
					else if (type.IsArray) f.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
					else if (type.IsGenericType) f.SetValue(target, Activator.CreateInstance(type));
					else if (Plain(type) && type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && depth < 7 && type.GetConstructor(Type.EmptyTypes) != null)
					{
						var plain = Activator.CreateInstance(type);
						Defaults(plain, depth + 1);
						f.SetValue(target, plain);
					}
				}
		}

		/// <summary>Whether the engine would store a field of that type with a script.</summary>
		static bool Serialized(Type t)
		{
			// Jagged arrays and lists of lists pass this test because only the element type is
			// checked, whereas Unity does not store such nested collections.
			if (t.IsArray) return t.GetArrayRank() == 1 && Serialized(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
			// Any value type counts here, whereas Unity stores only primitives, enums, its own
			// structs and structs marked [Serializable].
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || Plain(t);
		}

		/// <summary>A plain class copied by value: an engine one, or the game's [Serializable] ones.</summary>
		static bool Plain(Type t)
		{
			return t.IsClass && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
				&& (t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"));
		}

		static object Copy(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null || value is string || value.GetType().IsValueType) return value;
			if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
			if (depth > 8) return value;
			if (value is Array array && array.Rank == 1)
			{
				var result = (Array)array.Clone();
				for (int i = 0; i < array.Length; i++) result.SetValue(Copy(array.GetValue(i), map, depth + 1), i);
				return result;
			}
			var type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (var item in (IList)value) list.Add(Copy(item, map, depth + 1));
				return list;
			}
			if (!Plain(type)) return value;
			var plain = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
			CopyFields(value, plain, map, depth + 1);
			return plain;
		}
	}
}
