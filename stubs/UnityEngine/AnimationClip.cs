// Engine stand-in: UnityEngine.AnimationClip, as data: a name, a length in seconds (settable here,
// as there is no asset importer) and a wrap mode.
namespace UnityEngine {
	public class AnimationClip : Object {
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}
}
