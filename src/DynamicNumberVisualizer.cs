/*
 * Shows a clamped non-negative number by switching prebuilt digit objects on and off. Awake
 * builds, for each placeholder in ZeroNumbers, a set of digit objects at that placeholder's
 * position and hides them all. Each set of the VisualNumber setter then hides the previously shown
 * digits and shows one object per digit in the new value.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

 
public class DynamicNumberVisualizer : MonoBehaviour
{
    const int Count = 10;
    public List<GameObject> ZeroNumbers;
    public bool IncludeOutOfRangeZeros;
    private int _clamp;
    private int _visualNumber;
    private Transform _transform;

    public int VisualNumber
    {
        get { return this._visualNumber; }

        set
        {
            // Values outside 0 to _clamp are pinned, so negative input shows 0.
            this._visualNumber = Mathf.Clamp(value, 0, this._clamp);
            foreach (var item in this._currentScore)
            {
                item.active = false;
            }
            this._currentScore.Clear();
            char[] chars = this._visualNumber.ToString().ToCharArray();
            // Digits are read from the last character, so slot 0 holds the units: for 307, slot 0
            // shows 7, slot 1 shows 0 and slot 2 shows 3.
            int indiciesIndex = chars.Length - 1;

            for (int i = 0; this._allNumbers.Count > i; i++)
            {
                if (indiciesIndex > -1)
                {
                    int index = (int)char.GetNumericValue(chars[indiciesIndex]);
                    // Numbers is indexed by digit value here, with index 0 also used as zero
                    // below.
                    this._currentScore.Add(this._allNumbers[i].Numbers[index]);
                    this._currentScore[i].active = true;
                }
                else if (IncludeOutOfRangeZeros)
                {
                    this._currentScore.Add(this._allNumbers[i].Numbers[0]);
                    this._currentScore[i].active = true;
                }
                else
                {
                    break;
                }
                indiciesIndex--;
            }
        }
    }
    List<NumberPositions> _allNumbers = new List<NumberPositions>();
    List<GameObject> _currentScore = new List<GameObject>();
    void Awake()
    {
        this._transform = this.transform;
        // Builds one 9 per placeholder, so four slots give a maximum of 9999.
        this._clamp = System.Convert.ToInt32(this.ZeroNumbers.Aggregate(string.Empty, (current, t) => current + "9"));
       
        for (int i = 0; i < this.ZeroNumbers.Count; i++)
        {
            this._allNumbers.Add(new NumberPositions(this.ZeroNumbers[i]));

            // Clones the nine GameGuiNumbers entries for this slot at the placeholder's world
            // position.
            for (int j = 0; j < 9; j++)
            {
                this._allNumbers[i].Numbers.Add(
                    BaseClasses.CreateObjectInherited(
                    BasicNumbersNine.Instance.GameGuiNumbers[j],
                    this._transform,
                    this.ZeroNumbers[i].transform.position));
            }
        }
        foreach (NumberPositions array in this._allNumbers)
        {
            // Every slot's list is read at indices 0 to 9 here, so each must hold ten entries.
            for (int i = 0; i < Count; i++)
            {
                array.Numbers[i].active = false;
            }
        }
        // The placeholders are dropped from the list after their sets are built; the sets keep any
        // references they need.
        this.ZeroNumbers.Clear();


        // Sets the initial display to 0, which also fills _currentScore for the next change.
        this.VisualNumber = 0;
        
    }

}
