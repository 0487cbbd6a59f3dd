/*
 * Holds two sets of one-shot effects for a hint arrow. SpawnParticles creates both sets under this
 * transform, AreaEntered switches on the enter set, and DecisionMade switches on the decision set.
 * SpawnParticles must run first, since the other two use the arrays it stores.
 */
using UnityEngine;

public class GrindingHintArrowGraphics : MonoBehaviour
{
    public OneShotObjects[] SpawnOnEnter;
    public OneShotObjects[] SpawnOnDecision;
    /// <summary>
    /// This arrow's own sets, as its SpawnParticles spawned them.
    /// </summary>
    private OneShotObjects[] _oneShotEnter;
    private OneShotObjects[] _oneShotDecide;


    public void SpawnParticles()
    {
        BaseClasses.CreateObjectInherited(SpawnOnEnter, transform);
        BaseClasses.CreateObjectInherited(SpawnOnDecision, transform);
        _oneShotEnter = SpawnOnEnter;
        _oneShotDecide = SpawnOnDecision;
    }

    public void AreaEntered()
    {
        // Before SpawnParticles runs, _oneShotEnter is still unassigned and is passed as null.
        BaseClasses.SetOneShotState(_oneShotEnter, true);
    }

    public void DecisionMade()
    {
        BaseClasses.SetOneShotState(_oneShotDecide, true);
    }
}
