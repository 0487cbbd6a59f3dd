/*
 * Checks number displays built from digit objects: a dynamic display that switches one digit on
 * per place, a static one that places its digits once and then removes itself, comma wrappers for
 * thousands and millions, and the score's commas during a race. Every display is read through its
 * active children sorted by local x, so it reads left to right from its highest place down to
 * place 0 at x 0.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests {
	public class NumberDisplayTests {
		// Zero placeholders under the display; place i (0 = ones) sits at x = -i.
		static List<GameObject> Zeros(GameObject display, int places) {
			List<GameObject> zeros = new List<GameObject>();
			for (int i = 0; i < places; i++) zeros.Add(Child(display, "0", -i));
			return zeros;
		}

		static GameObject Child(GameObject parent, string name, float x) {
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			go.transform.localPosition = new Vector3(x, 0f, 0f);
			return go;
		}

		/// <summary>
		/// Only active children count, and sorting by local x puts the highest place first.
		/// </summary>
		static IEnumerable<Transform> Visible(GameObject display) {
			return display.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).OrderBy(t => t.localPosition.x);
		}

		// The shown objects read left to right.
		static string Shown(GameObject display) {
			// Removing "(Clone)" lets spawned digits compare by their prefab's name.
			return string.Concat(Visible(display).Select(t => t.name.Replace("(Clone)", "")));
		}

		static float[] Xs(GameObject display) {
			return Visible(display).Select(t => t.localPosition.x).ToArray();
		}

		[Fact]
		public void DynamicDisplayTurnsOnOneDigitPerPlace() {
			Host.Reset();
			DynamicNumberVisualizer number = null;
			Host.Build(() => {
				Prefabs.Digits();
				number = new GameObject("score").AddComponent<DynamicNumberVisualizer>();
				number.ZeroNumbers = Zeros(number.gameObject, 3);
				// With IncludeOutOfRangeZeros, places the number does not reach still show zeros,
				// which is why 42 reads "042".
				number.IncludeOutOfRangeZeros = true;
			});
			Assert.Equal("000", Shown(number.gameObject));
			number.VisualNumber = 305;
			Assert.Equal("305", Shown(number.gameObject));
			// The digits take their placeholders' x: hundreds at -2, tens at -1 and ones at 0.
			Assert.Equal(new float[] { -2f, -1f, 0f }, Xs(number.gameObject));
			number.VisualNumber = 42;
			Assert.Equal("042", Shown(number.gameObject));
			number.VisualNumber = 1500;
			// 1500 needs four places; with only three, the display shows the largest value it can,
			// 999.
			Assert.Equal("999", Shown(number.gameObject));
		}

		[Fact]
		public void StaticDisplayPlacesItsTypesDigitsAtThePlaceholdersOnce() {
			Host.Reset();
			StaticNumberVisualizer number = null;
			Host.Build(() => {
				Prefabs.Digits();
				// Stats digits read S1-S9.
				foreach (GameObject digit in BasicNumbersNine.Instance.StatsNumbers) digit.name = "S" + digit.name;
				number = new GameObject("goal").AddComponent<StaticNumberVisualizer>();
				number.ZeroNumbers = Zeros(number.gameObject, 4);
				number.GetNumberType = BasicNumbersNine.NumberType.Stats;
			});
			// 207 in four places is 0, 2, 0, 7, so the two zero places keep their "0" placeholders
			// and the other places get S2 and S7.
			number.VisualNumber = 207;
			Host.RunFrame();
			// Zeros keep their placeholders, the leading place stays a zero, and the component is gone.
			Assert.Equal("0S20S7", Shown(number.gameObject));
			Assert.Equal(new float[] { -3f, -2f, -1f, 0f }, Xs(number.gameObject));
			// The check uses == because UnityEngine.Object equality treats a destroyed component
			// as null.
			Assert.True(number == null);
		}

		[Fact]
		public void CommaShowsForThousandsOnly() {
			Host.Reset();
			CommaNumberWrapper centered = null, counter = null;
			Host.Build(() => {
				Prefabs.Digits();
				StaticNumberVisualizer still = new GameObject("total").AddComponent<StaticNumberVisualizer>();
				still.ZeroNumbers = Zeros(still.gameObject, 7);
				still.DestroyMaxNumbers = true;
				still.CenterRemainingNumbers = true;
				centered = still.gameObject.AddComponent<CommaNumberWrapper>();
				centered.LowestToHighestCommas = new List<GameObject> { Child(still.gameObject, ",", -2.5f), Child(still.gameObject, ",", -5.5f) };
				DynamicNumberVisualizer moving = new GameObject("score").AddComponent<DynamicNumberVisualizer>();
				moving.ZeroNumbers = Zeros(moving.gameObject, 5);
				counter = moving.gameObject.AddComponent<CommaNumberWrapper>();
				counter.LowestToHighestCommas = new List<GameObject> { Child(moving.gameObject, ",", -2.5f) };
			});
			centered.ChangeNumber(12500);
			counter.ChangeNumber(12500);
			Host.RunFrame();
			// Unused places and the million comma are removed; the rest is centered, comma included.
			Assert.Equal("12,500", Shown(centered.gameObject));
			// Places 0 to 4 sat at x 0 to -4, with the thousand comma at -2.5; shifting that span
			// by +2 centres it, so -4 becomes -2, -2.5 becomes -0.5 and 0 becomes 2.
			Assert.Equal(new float[] { -2f, -1f, -0.5f, 0f, 1f, 2f }, Xs(centered.gameObject));
			Assert.Single(centered.LowestToHighestCommas);
			Assert.Equal("12,500", Shown(counter.gameObject));
			// The dynamic wrapper hides its comma again once the number drops below 1000.
			counter.ChangeNumber(999);
			Assert.Equal("999", Shown(counter.gameObject));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ScoreCommaShowsOnlyWhileTheScoreNeedsIt() {
			Host.Reset();
			ScoreSpawner score = null;
			PathTests.Race(() => {
				Prefabs.Digits();
				new GameObject("stats").AddComponent<NewLevelStatistics>();
				DynamicNumberVisualizer number = new GameObject("score").AddComponent<DynamicNumberVisualizer>();
				number.ZeroNumbers = Zeros(number.gameObject, 7);
				score = number.gameObject.AddComponent<ScoreSpawner>();
				// The commas sit between places: -2.5 between thousands and hundreds, and -5.5
				// between millions and hundred-thousands.
				score.CommaThousand = Child(number.gameObject, ",", -2.5f);
				score.CommaMillion = Child(number.gameObject, ",", -5.5f);
			});
			Host.RunFrame();
			// The score is announced under the name of the transform just assigned as the player.
			MailBox.Instance.InvokeAssignPlayerControls(new GameObject("player").transform);
			// 1000050 needs both commas.
			MailBox.Instance.InvokeAnnounceScore("player", 1000050);
			Assert.True(score.CommaThousand.activeSelf);
			Assert.True(score.CommaMillion.activeSelf);
			// A crash takes the score back under a thousand.
			MailBox.Instance.InvokeAnnounceScore("player", 950);
			Assert.False(score.CommaThousand.activeSelf);
			Assert.False(score.CommaMillion.activeSelf);
			Assert.Empty(Host.Errors);
		}
	}
}
