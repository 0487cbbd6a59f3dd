// Engine stand-in: UnityEngine.AudioListener, the ear of the scene (the stand-in hears everything).
namespace UnityEngine {
	public class AudioListener : Behaviour {
	}
}
