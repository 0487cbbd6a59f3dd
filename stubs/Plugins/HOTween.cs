// Stand-in for HOTween (a tween library): only its namespace, which one script imports and never uses.
namespace Holoville.HOTween {
	// A namespace exists for `using` only when it holds a type.
	internal static class NamespaceMarker {
	}
}
