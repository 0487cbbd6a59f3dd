// Engine stand-in: UnityEngine.Shader, only a name here; materials are made from one.
namespace UnityEngine {
	public sealed class Shader : Object {
		Shader() {
		}

		// Every shader name is found: there are no shader assets to miss.
		public static Shader Find(string name) {
			return new Shader { name = name };
		}
	}
}
