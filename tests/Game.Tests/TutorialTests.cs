using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests {
	public class TutorialTests {
		// The example's tutorial played through: the start button once the first hints are done,
		// and the stick released and pressed again every 1.5 s, the release moving the hints on and
		// the press running the player forwards again.
		[Fact]
		public void OnlyThePlayerStartsEachZonesStageAndTheCamerasComeBackAsTheyWere() {
			Program.SetUp(null);
			Host.LoadScene("tutorial");
			Camera results = GameObject.Find("ResultsCamera").GetComponent<Camera>();
			Transform player = null;
			MailBox.Instance.AssignPlayerControls += p => player = p;
			List<int> stages = new List<int>();
			MailBox.Instance.NewTutorialAnnounced += stage => {
				// Stage n's zone is at z 2 + 8n.
				if (stage > 1 && Mathf.Abs(player.position.z - 2f - 8f * stage) < .5f) stages.Add(stage);
			};
			bool resultsShown = false;
			Vector2 stick = new Vector2(200f, 120f);
			for (int i = 0; i < 3600 && Application.loadedLevelName == "tutorial"; i++) {
				if (i % 45 == 0) Host.SetTouch(1, stick, TouchPhase.Ended);
				if (i % 45 == 1) Host.SetTouch(1, stick, TouchPhase.Began);
				if (i == 300) Host.SetTouch(0, StageScene.StartButton, TouchPhase.Began);
				if (i == 301) Host.SetTouch(0, StageScene.StartButton, TouchPhase.Ended);
				Host.RunFrame();
				resultsShown |= results != null && results.enabled;
			}
			Assert.Equal(new[] { 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 }, stages);
			// The results camera, off in the race, stays off after each stage's hints.
			Assert.False(resultsShown);
			Assert.Equal("Main_Menu_Android", Application.loadedLevelName);
			Assert.Empty(Host.Errors);
		}

		// The tutorial left for the menu while its first hint waits for a release: a release there,
		// on the input events that outlive the load, moves no hint on (each move logs "DID I GET HERE").
		[Fact]
		public void ReleaseAfterTheTutorialIsGoneMovesNoHint() {
			Program.SetUp(null);
			Host.LoadScene("tutorial");
			Host.Run(5f);
			InputEvents input = InputEvents.Instance;
			Application.LoadLevel("Main_Menu_Android");
			Host.RunFrame();
			Assert.True(input == InputEvents.Instance);
			int hints = AchievementAndLanguageTests.Logged("DID I GET HERE", () => {
				ExampleTests.Tap(0, new Vector2(700f, 300f));
				Host.RunFrame();
			});
			Assert.Equal(0, hints);
			Assert.Empty(Host.Errors);
		}
	}
}
