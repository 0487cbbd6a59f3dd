using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests {
	public class ExampleTests {
		// A stage level as the example builds it: the racers wait at the start until a touch on the
		// start button starts the countdown; the AI glide off and the player follows its stick.
		[Fact]
		public void StageLevelWaitsForItsStartButtonThenTheRacersRace() {
			Host.Reset();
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

			Host.SetTouch(0, StageScene.StartButton, TouchPhase.Began);
			Host.RunFrame();
			Host.SetTouch(0, StageScene.StartButton, TouchPhase.Ended);
			Host.Run(3f);
			Assert.True(began);
			// The stick at the lower left, pushed forwards and held.
			Host.SetTouch(1, new Vector2(200f, 120f), TouchPhase.Began);
			Host.Run(6f);
			for (int i = 0; i < racers.Length; i++)
				Assert.True(racers[i].transform.position.z > start[i] + 5f, racers[i].name + " at " + racers[i].transform.position);
			Assert.Empty(Host.Errors);
		}

		// The example's stage level from its start button to the race, the player at its start.
		static CharacterBaseMovement Race() {
			Host.Reset();
			Program.SetUp(null);
			Host.LoadScene("_1sky_0");
			Host.RunFrame();
			Host.SetTouch(0, StageScene.StartButton, TouchPhase.Began);
			Host.RunFrame();
			Host.SetTouch(0, StageScene.StartButton, TouchPhase.Ended);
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

	}
}
