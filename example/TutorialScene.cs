using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// tutorial: the race of a stage level without its finish, and Trixie's hints. Stage 0 is shown
/// before the start button works, stage 1 when the race begins, stages 2 to 11 as the player
/// reaches their zones; a released touch moves on to the next hint, and the end of stage 11 loads
/// the menu.
/// </summary>
public static class TutorialScene {
	const int Stages = 12;

	public static void Build() {
		Transform track = StageScene.Race("tutorial", false);

		GameObject go = new GameObject("TutorialCamera");
		go.transform.position = Prefabs.GuiCameraPosition + Vector3.up * 60f;
		Camera camera = go.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 1.6f;
		camera.enabled = false;
		Transform hints = new GameObject("Hints").transform;
		hints.position = go.transform.position + Vector3.forward * 10f;

		TutorialManager manager = go.AddComponent<TutorialManager>();
		manager.TutorialState = 0;
		manager.TutorialCamera = camera;
		manager.MaterialAnimationScripts = new MaterialAnimator[0];
		manager.DisabledComponents = new List<MonoBehaviour>(new MonoBehaviour[Stages]);
		manager.TrixieImage = Hint("Trixie", hints, camera, new Vector3(-1.6f, -0.6f, 0f));
		manager.SmallSpeechBubble = Hint("SmallSpeechBubble", hints, camera, new Vector3(0.4f, 0f, 0f));
		manager.SmallSpeechQuickSwitch = Hint("SmallSpeechQuickSwitch", hints, camera, new Vector3(0.4f, 0f, 0f));
		manager.LargeSpeechBubble = Hint("LargeSpeechBubble", hints, camera, new Vector3(0.4f, 0f, 0f));
		manager.LargeSpeechQuickSwitch = Hint("LargeSpeechQuickSwitch", hints, camera, new Vector3(0.4f, 0f, 0f));
		// Two slides a stage; the second is long enough for the large bubble.
		manager.HintTexts = new TutorialManager.IdleStateList[Stages];
		for (int i = 0; i < Stages; i++) {
			IdleMenuState first = Hint("Hint" + i + "a", hints, camera, new Vector3(0.4f, 0.1f, 0f));
			IdleMenuState second = Hint("Hint" + i + "b", hints, camera, new Vector3(0.4f, 0.1f, 0f));
			second.gameObject.AddComponent<UseLargeSpeechBubble>();
			manager.HintTexts[i] = new TutorialManager.IdleStateList { AnimationStates = new[] { first, second } };
		}

		for (int stage = 2; stage < Stages; stage++)
			StageScene.Trigger("TutorialZone" + stage, track, 2f + 8f * stage, new Vector3(1.2f, 1f, 0.2f)).AddComponent<TutorialZoneEntered>().AtTutorialStage = stage;
	}

	static IdleMenuState Hint(string name, Transform hints, Camera camera, Vector3 at) {
		return Prefabs.Idle(Prefabs.Art(name, hints, at), camera, Vector3.down * 4f);
	}
}
