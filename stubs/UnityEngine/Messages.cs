// Part of the stand-in for the Unity engine: finds and calls message methods (Awake, Update,
// SendMessage targets, Invoke targets) on scripts by name, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), (MethodInfo method, Type parameter)[]> cache =
			new Dictionary<(Type, string), (MethodInfo, Type)[]>();

		/// <summary>The methods of that name (at most one parameter) on the most derived class declaring one.</summary>
		static (MethodInfo method, Type parameter)[] Find(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out var found)) return found;
			found = new (MethodInfo, Type)[0];
			for (var t = type; t != typeof(MonoBehaviour) && found.Length == 0; t = t.BaseType)
			{
				var list = new List<(MethodInfo, Type)>();
				foreach (var m in t.GetMethods(Declared))
				{
					var ps = m.GetParameters();
					if (m.Name == name && ps.Length <= 1 && !m.IsGenericMethodDefinition)
						list.Add((m, ps.Length == 1 ? ps[0].ParameterType : null));
				}
				found = list.ToArray();
			}
			cache[(type, name)] = found;
			return found;
		}

		/// <summary>Calls the script's method: with a value, one taking it, else a parameterless one.</summary>
		internal static bool Call(MonoBehaviour target, string name, object value, bool hasValue)
		{
			MethodInfo pick = null;
			object[] args = null;
			foreach (var (m, p) in Find(target.GetType(), name))
			{
				if (p == null && pick == null) pick = m;
				else if (p != null && hasValue && (value == null ? !p.IsValueType : p.IsInstanceOfType(value)))
				{
					pick = m;
					args = new[] { value };
					break;
				}
			}
			if (pick == null) return false;
			try
			{
				if (pick.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine)
					target.StartCoroutine(routine);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return true;
		}

		internal static void Send(Component c, string name)
		{
			if (c is MonoBehaviour mb) Call(mb, name, null, false);
		}

		/// <summary>Sends to every script of the object, disabled ones too; whether any had the method.</summary>
		internal static bool Deliver(GameObject go, string name, object value, bool hasValue)
		{
			bool received = false;
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) received |= Call(mb, name, value, hasValue);
			return received;
		}
	}
}
