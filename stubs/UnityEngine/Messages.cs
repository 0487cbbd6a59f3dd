// Engine stand-in: finds a script's message methods (Awake, Update, OnTriggerEnter ...) by name,
// private and inherited ones too, and calls them with or without their parameter.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	internal static class Messages {
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		// The engine checks the parameter type of these messages and refuses any other.
		static readonly Dictionary<string, Type> engineParameters = new Dictionary<string, Type> {
			{ "OnTriggerEnter", typeof(Collider) }, { "OnTriggerStay", typeof(Collider) }, { "OnTriggerExit", typeof(Collider) },
			{ "OnCollisionEnter", typeof(Collision) }, { "OnCollisionStay", typeof(Collision) }, { "OnCollisionExit", typeof(Collision) },
			{ "OnLevelWasLoaded", typeof(int) }
		};

		static MethodInfo[] Find(Type type, string name) {
			Dictionary<string, MethodInfo[]> byName;
			if (!cache.TryGetValue(type, out byName)) cache[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Flags))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition
						&& !list.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
			return byName[name] = list.ToArray();
		}

		internal static bool Has(MonoBehaviour target, string name) {
			return Find(target.GetType(), name).Length > 0;
		}

		// Calls the method and returns what it returned; a method that returns IEnumerator is run as
		// a coroutine when startCoroutine is set.
		internal static object Call(MonoBehaviour target, string name, object arg = null, bool startCoroutine = false) {
			MethodInfo[] methods = Find(target.GetType(), name);
			if (methods.Length == 0) return null;
			MethodInfo method = methods[0];
			foreach (MethodInfo m in methods)
				if ((m.GetParameters().Length == 1) == (arg != null)) {
					method = m;
					break;
				}
			ParameterInfo[] ps = method.GetParameters();
			object[] args = null;
			if (ps.Length == 1) {
				Type required;
				if (engineParameters.TryGetValue(name, out required) && ps[0].ParameterType != required) {
					Debug.LogError("Script error: " + name + ". This message parameter has to be of type: " + required.Name);
					return null;
				}
				if (arg != null && !ps[0].ParameterType.IsInstanceOfType(arg)) {
					Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": wrong parameter type " + arg.GetType().Name);
					return null;
				}
				args = new[] { arg };
			}
			object result;
			try {
				result = method.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
				return null;
			}
			if (startCoroutine && result is IEnumerator && !target.destroyed && target.gameObject.activeInHierarchy)
				target.StartCoroutine((IEnumerator)result);
			return result;
		}

		// SendMessage and the engine's events: true when the script had such a method.
		internal static bool Send(MonoBehaviour target, string name, object arg, bool onlyIfActive) {
			if (Find(target.GetType(), name).Length == 0) return false;
			if (onlyIfActive && !target.isActiveAndEnabled) return true;
			Call(target, name, arg, true);
			return true;
		}
	}
}
