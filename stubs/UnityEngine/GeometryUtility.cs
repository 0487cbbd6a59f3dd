// Engine stand-in: UnityEngine.GeometryUtility, a camera's view volume as planes and the test of a
// box against them.
namespace UnityEngine {
	public static class GeometryUtility {
		// Left, right, bottom, top, near, far; every normal points into the view volume.
		public static Plane[] CalculateFrustumPlanes(Camera camera) {
			float n = camera.nearClipPlane, f = camera.farClipPlane;
			Vector3 nbl = camera.ViewportToWorldPoint(new Vector3(0f, 0f, n)), nbr = camera.ViewportToWorldPoint(new Vector3(1f, 0f, n));
			Vector3 ntl = camera.ViewportToWorldPoint(new Vector3(0f, 1f, n)), ntr = camera.ViewportToWorldPoint(new Vector3(1f, 1f, n));
			Vector3 fbl = camera.ViewportToWorldPoint(new Vector3(0f, 0f, f)), fbr = camera.ViewportToWorldPoint(new Vector3(1f, 0f, f));
			Vector3 ftl = camera.ViewportToWorldPoint(new Vector3(0f, 1f, f)), ftr = camera.ViewportToWorldPoint(new Vector3(1f, 1f, f));
			Vector3 inside = (nbl + nbr + ntl + ntr + fbl + fbr + ftl + ftr) * 0.125f;
			return new[] {
				Facing(nbl, ntl, fbl, inside), Facing(nbr, ntr, fbr, inside),
				Facing(nbl, nbr, fbl, inside), Facing(ntl, ntr, ftl, inside),
				Facing(nbl, nbr, ntl, inside), Facing(fbl, fbr, ftl, inside)
			};
		}

		// The plane through a, b, c with its normal towards the inside point.
		static Plane Facing(Vector3 a, Vector3 b, Vector3 c, Vector3 inside) {
			Vector3 normal = Vector3.Cross(b - a, c - a).normalized;
			if (Vector3.Dot(normal, inside - a) < 0f) normal = -normal;
			return new Plane(normal, a);
		}

		// False when the box lies wholly behind one of the planes.
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds) {
			Vector3 c = bounds.center, e = bounds.extents;
			foreach (Plane p in planes) {
				Vector3 nrm = p.normal;
				float radius = Mathf.Abs(nrm.x) * e.x + Mathf.Abs(nrm.y) * e.y + Mathf.Abs(nrm.z) * e.z;
				if (Vector3.Dot(nrm, c) + p.distance + radius < 0f) return false;
			}
			return true;
		}
	}
}
