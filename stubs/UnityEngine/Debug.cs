// Engine stand-in: UnityEngine.Debug, writing to standard output; errors are also kept for the host.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Debug {
		internal static readonly List<string> errors = new List<string>();

		public static void Log(object message) {
			Console.WriteLine(message);
		}

		/// <summary>
		/// The context is ignored here; Unity uses it to highlight that object in the editor.
		/// </summary>
		public static void Log(object message, Object context) {
			Log(message);
		}

		public static void LogWarning(object message) {
			Console.WriteLine("[warning] " + message);
		}

		public static void LogError(object message) {
			errors.Add(message + "");
			Console.WriteLine("[error] " + message);
		}

		public static void LogError(object message, Object context) {
			LogError(message);
		}

		public static void LogException(Exception exception) {
			LogError(exception);
		}
	}
}
