/*
 * Passes a number to whichever digit visualizer sits on this object and switches comma objects on
 * or off to fit the number's digit count. Awake records whether a StaticNumberVisualizer is
 * present, and ChangeNumber uses that to pick the target, then calls SetCommas. For a static
 * display the commas are also shifted by the static centering offset, and any that end up inactive
 * are destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
 
public class CommaNumberWrapper : MonoBehaviour
{
    private StaticNumberVisualizer _static;
    private DynamicNumberVisualizer _dynamic;
    private bool _isStatic;

    public List<GameObject> LowestToHighestCommas = new List<GameObject>();

    private int _numberCount;
    void Awake()
    {
        this._static = this.GetComponent<StaticNumberVisualizer>();
        this._dynamic = this.GetComponent<DynamicNumberVisualizer>();

        if (this._static == null)
            return;
        this._isStatic = true;
    }

    void SetCommas(int toAmmount)
    {
        // The digit count comes from the decimal string, so 1234567 gives 7.
        this._numberCount = toAmmount.ToString().ToCharArray().Length;

        for (int i = 0; i < this.LowestToHighestCommas.Count; i++)
        {
            // Comma i separates the group above the lowest (i + 1) * 3 digits, so 7 digits turn on
            // comma 0 (7 > 3) and comma 1 (7 > 6) but not comma 2 (7 > 9 is false).
            this.LowestToHighestCommas[i].active = this._numberCount > (i + 1) * 3;
        }

        if (this._static)
        {
            for (int i = 0; i < this.LowestToHighestCommas.Count; i++)
            {
                // CollectiveCenter is the offset the static visualizer applied to its digits while
                // handling the value just set in ChangeNumber, so the commas move by the same
                // amount.
                this.LowestToHighestCommas[i].transform.localPosition += Vector3.right * StaticNumberVisualizer.CollectiveCenter;
            }
        }
    }

    public void ChangeNumber(int toAmmount)
    {
        if (this._isStatic)
        {
            this._static.VisualNumber = toAmmount;
        }
        else
        {
            this._dynamic.VisualNumber = toAmmount;
        }
        // SetCommas has to run after the visualizer takes the value, because the static setter is
        // what updates CollectiveCenter.
        this.SetCommas(toAmmount);
        if (!this._static)  
            return;
        for (int i = 0; i < this.LowestToHighestCommas.Count; i++)
        {
            if (this.LowestToHighestCommas[i].active)
                continue;
            Destroy(this.LowestToHighestCommas[i]);
            this.LowestToHighestCommas.RemoveAt(i);
            // RemoveAt shifts later entries down one place, so i is stepped back to avoid skipping
            // the next comma.
            i--;
        }
    }

}
