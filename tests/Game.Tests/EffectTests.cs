/*
 * Drives scenery effect components through the Host's scenes and frames and checks what they leave
 * behind. It covers ripples moving after a second scene loads, mesh pieces merged into one skinned
 * mesh with a static piece left out, a material darkening before its object switches off, and
 * objects that wait for a camera before they act. Each test resets the Host and builds its objects
 * inside Host.Build or a registered scene. It then runs the host for a set number of seconds and
 * ends by checking Host.Errors, the messages the host collected.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests {
	// The scenery effects: ripples, merged skinned meshes and darkening materials.
	public class EffectTests {
		[Fact]
		public void RipplesOfASecondSceneMoveOnceTheFirstScenesAreGone() {
			Host.Reset();
			List<Transform> ripples = new List<Transform>();
			// Each scene's build appends its two ripples to the same list, in load order. Indexes
			// 0 and 1 are therefore ripples_a's and 2 and 3 are ripples_b's.
			foreach (string scene in new[] { "ripples_a", "ripples_b" })
				Host.RegisterScene(scene, () => {
					for (int i = 0; i < 2; i++) {
						GameObject go = new GameObject("ripple");
						go.transform.position = Vector3.right * i;
						RippleEffect ripple = go.AddComponent<RippleEffect>();
						ripple.RelativeTarget = Vector3.up;
						ripple.TargetIncrementsInMovement = 30;
						ripples.Add(go.transform);
					}
				});
			// ripples_a runs for 1.5 s before ripples_b is loaded on top of it.
			Host.LoadScene("ripples_a");
			Host.Run(1.5f);
			Host.LoadScene("ripples_b");
			// Sorted a second on, then the one group rises for a second.
			Host.Run(1.5f);
			// A rise of more than 0.2 on y shows that the second scene's ripples moved toward
			// their upward RelativeTarget.
			Assert.True(ripples[2].position.y > .2f);
			Assert.True(ripples[3].position.y > .2f);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void StaticPieceIsLeftOutOfTheSkinnedMeshItsNeighboursMergeInto() {
			Host.Reset();
			// One material shared by all four pieces, so every piece is a candidate for the same
			// skinned mesh.
			Material shared = new Material((Shader)null);
			Transform[] pieces = new Transform[4];
			Host.Build(() => {
				new GameObject("creator").AddComponent<SkinnedMeshCreator>();
				for (int i = 0; i < 4; i++) {
					GameObject go = new GameObject("piece" + i);
					go.transform.position = Vector3.right * i;
					// Only piece1 is static. The test expects it to be skipped with a logged
					// message and to keep its own renderer and filter.
					go.isStatic = i == 1;
					go.AddComponent<MeshRenderer>().sharedMaterial = shared;
					MeshFilter filter = go.AddComponent<MeshFilter>();
					// The last piece's filter has no mesh: it is logged and adds no vertices.
					if (i < 3)
						filter.sharedMesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.up, Vector3.right }, triangles = new[] { 0, 1, 2 } };
					pieces[i] = go.transform;
				}
			});
			// As FlareMovement hands its pieces over; they are merged 2.5 s after the level loads.
			foreach (Transform piece in pieces)
				SkinnedMeshCreator.Instance.AddNewGlobalMesh(piece.GetComponent<MeshFilter>());
			// Three seconds passes the 2.5 s merge delay named above.
			Host.Run(3f);
			SkinnedMeshRenderer skin = SkinnedMeshCreator.Instance.GlobalMaterialSkinLibrary[0].SkinnedRenderer;
			// The bones are pieces 0, 2 and 3. The static piece1 is missing, but the mesh-less
			// piece3 is still a bone.
			Assert.Equal(new[] { pieces[0], pieces[2], pieces[3] }, skin.bones);
			// Pieces 0 and 2 bring three vertices each: 2 × 3 = 6. piece3 adds none.
			Assert.Equal(6, skin.sharedMesh.vertices.Length);
			// A merged piece loses its MeshRenderer, since the skinned mesh now draws it.
			Assert.Null(pieces[2].GetComponent<MeshRenderer>());
			Assert.NotNull(pieces[1].GetComponent<MeshRenderer>());
			Assert.NotNull(pieces[1].GetComponent<MeshFilter>());
			// The errors come in order: first the static piece's message, then piece3's transform
			// for its missing mesh.
			Assert.Equal(new[] { "Is Static: Don't make a skinned mesh.", "piece3 (UnityEngine.Transform)" }, Host.Errors);
		}

		[Fact]
		public void DarkenMaterialToDisableDarkensFromItsFirstEnableThenSwitchesItsObjectOff() {
			Host.Reset();
			Material fade = new Material((Shader)null);
			GameObject go = null;
			Host.Build(() => {
				go = new GameObject("darken");
				go.AddComponent<DarkenMaterialToDisable>().FadeMaterial = fade;
			});
			// Half a second in, red must sit between 0.3 and 0.7, a partial darkening counted from
			// the first enable inside Build.
			Host.Run(.5f);
			Assert.InRange(fade.color.r, .3f, .7f);
			Host.Run(1f);
			// By 1.5 s in total, the object has switched itself off, and the material's color is
			// back to white.
			Assert.False(go.activeSelf);
			Assert.Equal(Color.white, fade.color);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void FlareWaitsForTheCameraThenShows() {
			Host.Reset();
			Transform flare = null;
			Host.Build(() => {
				new GameObject("creator").AddComponent<SkinnedMeshCreator>();
				GameObject go = new GameObject("flare");
				go.transform.position = Vector3.forward * 5f;
				// Zero scale at the start, so the final check of Vector3.one shows the flare grew
				// once the camera existed.
				go.transform.localScale = Vector3.zero;
				go.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
				go.AddComponent<MeshFilter>();
				go.AddComponent<FlareMovement>();
				flare = go.transform;
			});
			// With no camera yet, half a second must pass without any logged error.
			Host.Run(.5f);
			Assert.Empty(Host.Errors);
			// The race camera, as a stage scene makes it.
			Host.Build(() => new GameObject("MainCamera").AddComponent<Camera>().gameObject.AddComponent<CameraControls>());
			// The camera and its CameraControls are built in their own Build after the flare is
			// already running.
			Host.Run(.5f);
			// Assert.Equal goes through Vector3.Equals, which compares components exactly, not the
			// tolerant == operator.
			Assert.Equal(Vector3.one, flare.localScale);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void InherintPositionIdlesUntilTheCameraIsAnnouncedThenFollowsIt() {
			Host.Reset();
			Transform follower = null;
			Host.Build(() => follower = new GameObject("follower").AddComponent<InherintPosition>().transform);
			Host.Run(.5f);
			Assert.Empty(Host.Errors);
			// The camera is made outside Host.Build and is only placed and announced, so the
			// follower can only learn of it through the MailBox call.
			Camera camera = new GameObject("camera").AddComponent<Camera>();
			camera.transform.position = new Vector3(1f, 2f, 3f);
			MailBox.Instance.InvokeAnnounceMainCamera(camera);
			Host.Run(.1f);
			// After 0.1 s the follower must sit exactly on the camera's position (1, 2, 3), since
			// Assert.Equal uses Vector3.Equals with exact float comparison.
			Assert.Equal(camera.transform.position, follower.position);
			Assert.Empty(Host.Errors);
		}
	}
}
