// Engine stand-in: UnityEngine.AudioClip, as data: a name and a length in seconds (settable here,
// as there is no asset importer; placeholder clips from Resources.Load have length 0).
namespace UnityEngine {
	public class AudioClip : Object {
		public float length { get; set; }
	}
}
