/*
 * Shows a clock for a set time. Start builds its particles, collects emitters and renderers, then
 * hides the clock and disables the component. Each enable shows it, fires the appear particles and
 * schedules DisableMe after DisappearAfterTime.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrixieSingleClock : MonoBehaviour
{
    public OneShotObjects[] OnAppearParticles;
    public OneShotObjects[] StaticParticles;
    /// <summary>
    /// This field is static, so one value sets the lifetime of every clock.
    /// </summary>
    public static float DisappearAfterTime;

    

    private bool _enabled;
    private MeshRenderer[] _renderers;
    private List<ParticleEmitter> _emitters = new List<ParticleEmitter>();
	// Use this for initialization
	private void Start ()
	{
	    _enabled = true;
        BaseClasses.CreateObjectInherited(StaticParticles, transform);
        _emitters = BaseClasses.AquireParticleEmitters(StaticParticles);
        _renderers = BaseClasses.SetRecursiveChildren(transform);
        BaseClasses.CreateObjectInherited(OnAppearParticles, transform);
        DisableMe();
	}

    private void OnEnable()
    {
        // Unity sends OnEnable before Start, when _renderers is still null, so this flag, set in
        // Start, skips that call.
        if (!_enabled) return;

        for (int i = 0; i < _emitters.Count; i++)
        {
            _emitters[i].emit = true;
        }
        for (int i = 0; i < _renderers.Length; i++)
        {
            _renderers[i].enabled = true;
        }
        RunMethodMaster.Instance.RunFunctionAfterDelay(DisappearAfterTime, DisableMe, false);

        BaseClasses.SetOneShotState(OnAppearParticles, true);
    }

    private void DisableMe()
    {
        for (int i = 0; i < _emitters.Count; i++)
        {
            _emitters[i].emit = false;
        }
        for (int i = 0; i < _renderers.Length; i++)
        {
            _renderers[i].enabled = false;
        }
        enabled = false;
    }
}
