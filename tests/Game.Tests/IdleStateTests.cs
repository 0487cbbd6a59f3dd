/*
 * Checks scripts that give menu objects their idle look: a material fade that waits for its own
 * camera's enter event, a texture offset and scale applied to a particle renderer, and an idle
 * state that begins at the end of its leave animation.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests {
	public class IdleStateTests {
		[Fact]
		public void IdleMaterialFadesInAfterItsDelayForItsOwnCameraEvenWhilePaused() {
			Host.Reset();
			Camera menu = null, other = null;
			Material shared = new Material((Shader)null);
			Host.Build(() => {
				menu = new GameObject("menu camera").AddComponent<Camera>();
				other = new GameObject("other camera").AddComponent<Camera>();
				IdleMaterialState state = new GameObject("title").AddComponent<IdleMaterialState>();
				state.ActiveCamera = menu;
				state.EnterDelay = .5f;
				state.ChosenMaterial = shared;
				state.InitialColor = Color.white;
				state.FinalColor = new Color(1f, 1f, 1f, 0f);
				state.MaterialAnimation = new FadeAnimation { EaseType = iTween.EaseType.linear, OverTime = .5f };
			});
			Host.RunFrame();
			// The fade starts from alpha 0 so the enter animation has a visible change to make;
			// timeScale 0 checks that the delay and the fade still progress while paused.
			shared.color = new Color(1f, 1f, 1f, 0f);
			Time.timeScale = 0f;
			// An enter event for a different camera is ignored: the alpha is unchanged 1.2 s
			// later.
			MailBox.Instance.InvokeButtonAnimationIn(other);
			Host.Run(1.2f);
			Assert.Equal(0f, shared.color.a);
			MailBox.Instance.InvokeButtonAnimationIn(menu);
			// 0.4 s is still inside the 0.5 s EnterDelay; 0.4 + 0.7 = 1.1 s covers the delay plus
			// the 0.5 s fade, ending at InitialColor's alpha of 1.
			Host.Run(.4f);
			Assert.Equal(0f, shared.color.a);
			Host.Run(.7f);
			Assert.Equal(1f, shared.color.a);
		}

		[Fact]
		public void ParticleUvPlacesTheTextureOnItsOwnMaterialCopy() {
			Host.Reset();
			Material shared = new Material((Shader)null);
			GameObject go = null;
			Host.Build(() => {
				go = new GameObject("smoke");
				go.AddComponent<MeshRenderer>().sharedMaterial = shared;
				particleUV uv = go.AddComponent<particleUV>();
				uv.offsetUV = new Vector2(.5f, 0f);
				uv.scaleUV = new Vector2(.25f, 1f);
			});
			// No frame runs before these asserts, so particleUV has applied both values by the
			// time Build returns.
			Assert.Equal(new Vector2(.5f, 0f), go.renderer.material.mainTextureOffset);
			Assert.Equal(new Vector2(.25f, 1f), go.renderer.material.mainTextureScale);
		}

		[Fact]
		public void StartAtEndIdleStateBeginsAtTheLeaveAnimationsEnd() {
			Host.Reset();
			GameObject go = null;
			Host.Build(() => {
				go = new GameObject("button");
				go.transform.position = new Vector3(1f, 0f, 0f);
				go.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
				IdleMenuState idle = go.AddComponent<IdleMenuState>();
				idle.EnterAnimate = Prefabs.Still();
				idle.LeaveAnimate = Prefabs.Still();
				idle.LeaveAnimate.MyMovement.MoveTween = MasterTween.PositionTween.MoveTo;
				idle.LeaveAnimate.MyMovement.ToPoint = new Vector3(0f, 3f, 0f);
				idle.LeaveAnimate.MyFade.FadeTween = MasterTween.FadeTween.FadeTo;
				idle.LeaveAnimate.MyScaling.ToPoint = new Vector3(5f, 5f, 5f);
				go.AddComponent<StartAtEndIdleState>();
			});
			Host.RunFrame();
			// The leave ToPoint is added to the start position: (1, 0, 0) + (0, 3, 0) = (1, 3, 0).
			// Scaling has a ToPoint but no tween, so the scale stays one, while FadeTo leaves the
			// alpha at 0.
			Assert.Equal(new Vector3(1f, 3f, 0f), go.transform.position);
			Assert.Equal(Vector3.one, go.transform.localScale);
			Assert.Equal(0f, go.renderer.material.color.a);
		}
	}
}
