using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests {
	public class ExampleTests {
		// A stage level as the example builds it: the racers wait at the start until a touch on the
		// start button starts the countdown; the AI glide off and the player follows its stick.
		[Fact]
		public void StageLevelWaitsForItsStartButtonThenTheRacersRace() {
			Program.SetUp(null);
			Host.LoadScene("_1sky_0");
			bool began = false;
			MailBox.Instance.GameRaceBegins += () => began = true;
			Host.Run(3f);
			CharacterBaseMovement[] racers = Object.FindObjectsOfType<CharacterBaseMovement>();
			Assert.Equal(3, racers.Length);
			Assert.Single(racers, r => r.name.EndsWith("-Player"));
			float[] start = racers.Select(r => r.transform.position.z).ToArray();
			Assert.False(began);

			Tap(0, StageScene.StartButton);
			Host.Run(3f);
			Assert.True(began);
			// The stick at the lower left, pushed forwards and held.
			Host.SetTouch(1, new Vector2(200f, 120f), TouchPhase.Began);
			Host.Run(6f);
			for (int i = 0; i < racers.Length; i++)
				Assert.True(racers[i].transform.position.z > start[i] + 5f, racers[i].name + " at " + racers[i].transform.position);
			Assert.Empty(Host.Errors);
		}

		// A finger on the screen's pixel for one frame, then lifted.
		internal static void Tap(int finger, Vector2 at) {
			Host.SetTouch(finger, at, TouchPhase.Began);
			Host.RunFrame();
			Host.SetTouch(finger, at, TouchPhase.Ended);
		}

		// The example's stage level from its start button to the race, the player at its start.
		static CharacterBaseMovement Race() {
			Program.SetUp(null);
			Host.LoadScene("_1sky_0");
			Host.RunFrame();
			Tap(0, StageScene.StartButton);
			Host.Run(3f);
			return Object.FindObjectsOfType<CharacterBaseMovement>().Single(r => r.name.EndsWith("-Player"));
		}

		// Finished after the clock ran out: the results cross the time goal, as the saved record has it.
		[Fact]
		public void ResultsCrossTheTimeGoalOnceTheClockRanOut() {
			Race();
			NewLevelStatistics.Instance.TimeRemaining = -9;
			MailBox.Instance.InvokePlayerRaceEnds(PlayerControls.PlayerName);
			ObtainEndGameStats results = (ObtainEndGameStats)Object.FindObjectOfType(typeof(ObtainEndGameStats));
			Assert.False(results.timeTick.activeSelf);
			Assert.True(results.timeCross.activeSelf);
			Assert.Equal(0, SpeedBlazersSettings.ObtainKeyInformation(SpeedBlazersSettings.ChosenChampion + "_1sky_0").LevelTime);
			Assert.Empty(Host.Errors);
		}

		// Six tricks landed, well under what a level's jumps give, fill the bar; the super button then
		// turns the player super at the level's speed plus the super's.
		[Fact]
		public void TricksFillTheBarAndTheSuperButtonSetsOffTheSuper() {
			CharacterBaseMovement player = Race();
			for (int i = 0; i < 6; i++)
				MailBox.Instance.InvokeTrickComplete(player.name);
			MailBox.Instance.InvokeTrickLanded(player.name);
			Tap(1, new Vector2(865f, 265f));
			Host.Run(1.2f);
			Assert.Equal(2.5f + 3f, player.CharacterMaxMovementSpeed);
			Assert.Empty(Host.Errors);
		}

		// The HUD's pause button stops the race and its unpause button lets it go on.
		[Fact]
		public void PauseButtonStopsTheRaceAndUnpauseLetsItGoOn() {
			Race();
			foreach (Vector2 button in new[] { new Vector2(360f, 600f), new Vector2(600f, 600f) }) {
				Tap(1, button);
				Host.Run(.5f);
				Assert.Equal(button.x < 480f ? 0f : 1f, Time.timeScale);
			}
			Assert.Empty(Host.Errors);
		}
	}
}
