using UnityEngine;

/// <summary>
/// The digit prefabs 1 to 9 for each kind of number display; index 0 holds the 1. The zeros are
/// placed in the displays themselves.
/// </summary>
public class BasicNumbersNine : MonoBehaviour
{
	public enum NumberType
	{
		GameGui,
		Stats,
		Menu
	}

	private static BasicNumbersNine _instance;

	public static BasicNumbersNine Instance
	{
		get
		{
			// Lazily finds the scene instance on first use and returns null if none exists.
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(BasicNumbersNine)) as BasicNumbersNine;
			}
			return _instance;
		}
	}

	// Race display: score, clock and pickup counters and goals.
	public GameObject[] GameGuiNumbers = new GameObject[9];
	// Level start goals and end results.
	public GameObject[] StatsNumbers = new GameObject[9];
	// Menu totals.
	public GameObject[] MenuNumbers = new GameObject[9];

	public GameObject[] GetNumberList(NumberType type)
	{
		switch (type)
		{
			case NumberType.Stats:
				return this.StatsNumbers;
			case NumberType.Menu:
				return this.MenuNumbers;
			default:
				return this.GameGuiNumbers;
		}
	}
}
