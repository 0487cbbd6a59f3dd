using UnityEngine;

/// <summary>
/// Both particle sets are spawned once under the arrow, then switched on by area entry or by a lane
/// choice.
/// </summary>
public class GrindingHintArrowGraphics : MonoBehaviour
{
    public OneShotObjects[] SpawnOnEnter;
    public OneShotObjects[] SpawnOnDecision;
    /// <summary>
    /// Static, so the last arrow to call SpawnParticles decides which sets every instance triggers.
    /// </summary>
    private static OneShotObjects[] _oneShotEnter;
    private static OneShotObjects[] _oneShotDecide;


    public void SpawnParticles()
    {
        BaseClasses.CreateObjectInherited(SpawnOnEnter, transform);
        BaseClasses.CreateObjectInherited(SpawnOnDecision, transform);
        // Must run before AreaEntered or DecisionMade, which read these arrays.
        _oneShotEnter = SpawnOnEnter;
        _oneShotDecide = SpawnOnDecision;
    }

    public void AreaEntered()
    {
        BaseClasses.SetOneShotState(_oneShotEnter, true);
    }

    public void DecisionMade()
    {
        BaseClasses.SetOneShotState(_oneShotDecide, true);
    }
}
