/*
 * Totals one character's saved results over every stage and level and shows the sums. Start builds
 * a key from PointsForCharacter, the stage name and the level name for each pair. It adds the
 * chosen fields of each LevelKeys record to running totals, then hands the totals to the
 * visualizers. The score goes through CommaNumberWrapper so it also gets commas.
 */
using System;
using UnityEngine;

public class ObtainCharacterPoints : MonoBehaviour
{

    public string PointsForCharacter = "1axel";
    SpeedBlazersSettings.LevelKeys _levelStats;
    public StaticNumberVisualizer HisOrbs;
    public StaticNumberVisualizer HisCoins;
    public StaticNumberVisualizer HisMarks;
    public CommaNumberWrapper HisScore;
    public StaticNumberVisualizer HisTime;
    public StaticNumberVisualizer HisKing;
    int _orbs = 0;
    int _coins = 0;
    int _marks = 0;
    int _score = 0;
    int _time = 0;
    int _king = 0;
	// Use this for initialization
	void Start ()
	{
	    foreach (string stage in SpeedBlazersSettings.GlobalStageNames)
	    {
            foreach (string level in SpeedBlazersSettings.GlobalLevelNames)
            {
                this._levelStats = SpeedBlazersSettings.ObtainKeyInformation(this.PointsForCharacter + stage + level);
                // Any stage and level pair with no stored record stops the whole total with an
                // exception.
                if (this._levelStats == null)
                    throw new Exception("You can't obtain this information.");
                // Orbs, coins and marks add element 2 of their arrays, while the score adds
                // element 0 of LevelScore.
                this._orbs += this._levelStats.LevelOrbs[2];
                this._coins += this._levelStats.LevelCoins[2];
                this._marks += this._levelStats.LevelMarks[2];
                this._score += this._levelStats.LevelScore[0];
                this._time += this._levelStats.LevelTime;
                this._king += this._levelStats.LevelKing;
            }
	    }
	    // The static visualizers destroy themselves after one assignment, so each receives only
	    // the final total.
	    this.HisOrbs.VisualNumber = this._orbs;
	    this.HisCoins.VisualNumber = this._coins;
	    this.HisMarks.VisualNumber = this._marks;
	    this.HisScore.ChangeNumber(this._score);
	    this.HisTime.VisualNumber = this._time;
	    this.HisKing.VisualNumber = this._king;
	}
	
}
