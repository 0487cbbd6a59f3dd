// Engine stand-in: UnityEngine.Texture, an image asset known by its name (no pixels here).
namespace UnityEngine {
	public class Texture : Object {
	}
}
