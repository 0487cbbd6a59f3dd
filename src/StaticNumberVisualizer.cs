/*
 * Builds a one-time number display from placeholder digit objects. Awake loads the one-to-nine
 * prefabs for GetNumberType and sets the maximum from the placeholder count. A single assignment
 * to VisualNumber swaps each placeholder for the matching digit and optionally centres the digits.
 * It records the shift in the static CollectiveCenter, which CommaNumberWrapper reads, and then
 * removes this component.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
 
public class StaticNumberVisualizer : MonoBehaviour
{

    public bool DestroyMaxNumbers;
    public List<GameObject> ZeroNumbers;
    int _clamp;
    int _visualNumber;
    public BasicNumbersNine.NumberType GetNumberType;
    Transform _transform;
    public bool CenterRemainingNumbers;
    public bool Local;
    /// <summary>
    /// Shared by every instance, so it holds the shift from the most recent assignment on any
    /// display.
    /// </summary>
    public static float CollectiveCenter = 0;
    public int VisualNumber
    {
        get { return this._visualNumber; }

        set
        {
            // Reset first so a display that is not centred reports no shift.
            CollectiveCenter = 0;
            this._visualNumber = Mathf.Clamp(value, 0, this._clamp);
            char[] chars = this._visualNumber.ToString().ToCharArray();
            // Digits are taken from the lowest upward, so slot 0 of ZeroNumbers is the units
            // place.
            int indiciesIndex = chars.Length - 1;
            for (int i = 0; this.ZeroNumbers.Count > i; i++)
            {
                
                if (indiciesIndex > -1)
                {
                    int index = (int)char.GetNumericValue(chars[indiciesIndex]);
                    indiciesIndex--;
                    // A zero digit keeps the placeholder as the zero object.
                    if (index == 0)
                        this._currentScore.Add(this.ZeroNumbers[i]);
                    else
                    {
                        // Digit n uses prefab n - 1 at the placeholder's local position, and the
                        // placeholder is then destroyed.
                        this._currentScore.Add(BaseClasses.CreateObjectInherited(
                        this._numbersOneToNine[index - 1],
                        this._transform,
                            Vector3.one,
                        this.ZeroNumbers[i].transform.localPosition));
                        Destroy(this.ZeroNumbers[i]);
                    }
                }
                else if (this.DestroyMaxNumbers)
                {
                    Destroy(this.ZeroNumbers[i]);
                }
                else
                {
                    break;
                }
            }
            if (this.CenterRemainingNumbers)
            {
                for (int i = 0; i < this._currentScore.Count; i++)
                {
                    // The shift is the average of the negated x positions: digits at x 0 and -1
                    // give (0 + 1) / 2 = 0.5, moving them to 0.5 and -0.5 around the centre.
                    CollectiveCenter += -this._currentScore[i].transform.localPosition.x;
                }
                CollectiveCenter /= this._currentScore.Count;

                for (int i = 0; i < this._currentScore.Count; i++)
                {
                    _currentScore[i].transform.localPosition += Vector3.right * CollectiveCenter;
                    
                }
                
            }
            // Removing the component makes the display fixed after its first value.
            Destroy(this);
        }
    }

    List<GameObject> _currentScore = new List<GameObject>();
    void Awake()
    {
        this._numbersOneToNine = BasicNumbersNine.Instance.GetNumberList(this.GetNumberType);
        this._transform = this.transform;
       
        // Builds one 9 per placeholder, so three slots cap the value at 999.
        this._clamp = System.Convert.ToInt32(this.ZeroNumbers.Aggregate(string.Empty, (current, t) => current + "9"));
    }



    private GameObject[] _numbersOneToNine = new GameObject[9];
}
