/*
 * Listens to MailBox events about the local player and switches two effect groups on or off: a
 * ready group when the power bar fills and an active group while super runs. Start subscribes the
 * handlers, creates the one-shot and emitter objects under this transform, collects the particle
 * emitters, and then switches both groups off. Each start or stop method walks the animator,
 * behaviour and renderer arrays and the emitter list, setting each entry on or off. The two flags
 * record which group was last started and decide whether a crash cancels anything.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives two effect groups for the local player: "ready" when the power bar fills and "active"
/// while super runs.
/// </summary>
public class SuperVisualEffectsMaster : MonoBehaviour {
    public Cleaner WhenReadyToInActive;
    
    public IdleMenuState[] AnimateInOutWhenReady; 
    public MonoBehaviour[] EnableWhenReady;
    public MeshRenderer[] EnableVisualsWhenReady;
    public OneShotObjects[] FireWhenReady;
    public OneShotObjects[] EmitWhenReady;
    /// <summary>
    /// Assigned in Start. The emitter loops read it, so a ready event handled before Start would
    /// find it null.
    /// </summary>
    private List<ParticleEmitter> _emittersReady;

    public Cleaner WhenActiveToInactive;
   
    public IdleMenuState[] AnimateInOutWhenActivated; 
    public MonoBehaviour[] EnableWhenActivated;
    public MeshRenderer[] EnableVisualsWhenActivated;
    public OneShotObjects[] FireWhenActivated;
    public OneShotObjects[] EmitWhenActivated;
    private List<ParticleEmitter> _emittersActive;

    /// <summary>
    /// Set by StartSuperReady and cleared by StopReadyAnimations. Only WeCrashed reads it.
    /// </summary>
    private bool _hasEnoughPower;
    /// <summary>
    /// Set by StartSuperActive and cleared by StopActiveAnimations. While it is true, WeCrashed
    /// does nothing.
    /// </summary>
    private bool _inSuper;

    private void Start() {
        MailBox.Instance.AnnouncePowerBarFull += StartSuperReady;
        MailBox.Instance.AnnounceSuperInactive += StopAllActions;
        MailBox.Instance.AnnounceSuperActive += StartSuperActive;
        MailBox.Instance.TrickCrashed += WeCrashed;

        // Each group's objects are created under this transform before its emitters are gathered
        // from the same array.
        BaseClasses.CreateObjectInherited(EmitWhenReady, transform);
        BaseClasses.CreateObjectInherited(FireWhenReady, transform);
        _emittersReady = BaseClasses.AquireParticleEmitters(EmitWhenReady);
        BaseClasses.CreateObjectInherited(FireWhenActivated, transform);
        BaseClasses.CreateObjectInherited(EmitWhenActivated, transform);
        _emittersActive = BaseClasses.AquireParticleEmitters(EmitWhenActivated);
        // Both groups start hidden; the Stop calls also clear the flags.
        StopReadyAnimations();
        StopActiveAnimations();
    }

    private void WeCrashed(string player) {
        if (player != PlayerControls.PlayerName)
            return;
        // A crash cancels only a ready-but-unused super; a running super or an empty bar is left
        // alone.
        if (!_hasEnoughPower || _inSuper)
            return;
        // Stops both groups even though only the ready one is on here.
        StopAllActions(PlayerControls.PlayerName);
    }

    /// <summary>
    /// Runs on AnnounceSuperInactive for any player name and ignores names other than the local
    /// one. WeCrashed calls it with the local name, so the check passes there.
    /// </summary>
    private void StopAllActions(string player) {
        if (player != PlayerControls.PlayerName)
            return;
        StopReadyAnimations();   
        StopActiveAnimations();   
    }

    /// <summary>
    /// Leaves _hasEnoughPower and the ready group untouched. For example, after a full bar and then
    /// activation, both groups are on until StopAllActions runs.
    /// </summary>
    private void StartSuperActive(string player) {
        if (player != PlayerControls.PlayerName)
            return;
        _inSuper = true;
        for (var i = 0; i < AnimateInOutWhenActivated.Length; ++i)
            AnimateInOutWhenActivated[i].AnimateIn(AnimateInOutWhenActivated[i].ActiveCamera);
        for (int i = 0; i < _emittersActive.Count; ++i)
            _emittersActive[i].emit = true;
        for (var i = 0; i < EnableWhenActivated.Length; ++i)
            EnableWhenActivated[i].enabled = true;
        for (var i = 0; i < EnableVisualsWhenActivated.Length; ++i)
            EnableVisualsWhenActivated[i].enabled = true;
        // One-shot effects fire on start only and are not reset on stop.
        BaseClasses.SetOneShotState(FireWhenActivated, true);
    }

    /// <summary>
    /// Like StartSuperActive but switching everything off. Called from Start, so it also runs once
    /// before any event arrives.
    /// </summary>
    private void StopActiveAnimations() {
        _inSuper = false;
        for (var i = 0; i < AnimateInOutWhenActivated.Length; ++i)
            AnimateInOutWhenActivated[i].AnimateOut(AnimateInOutWhenActivated[i].ActiveCamera);
        for (int i = 0; i < _emittersActive.Count; ++i)
            _emittersActive[i].emit = false;
        for (var i = 0; i < EnableWhenActivated.Length; ++i)
            EnableWhenActivated[i].enabled = false;
        for (var i = 0; i < EnableVisualsWhenActivated.Length; ++i)
             EnableVisualsWhenActivated[i].enabled = false;
    }

    /// <summary>
    /// Example: the bar fills, so _hasEnoughPower becomes true; a crash now stops both groups, but
    /// a crash after activation is ignored.
    /// </summary>
    private void StartSuperReady(string player) {
        if (player != PlayerControls.PlayerName)
            return;
        _hasEnoughPower = true;
        for (var i = 0; i < AnimateInOutWhenReady.Length; ++i)
            AnimateInOutWhenReady[i].AnimateIn(AnimateInOutWhenReady[i].ActiveCamera);
        for (int i = 0; i < _emittersReady.Count; ++i)
            _emittersReady[i].emit = true;
        for (var i = 0; i < EnableWhenReady.Length; ++i)
            EnableWhenReady[i].enabled = true;
        for (var i = 0; i < EnableVisualsWhenReady.Length; ++i)
            EnableVisualsWhenReady[i].enabled = true;
        BaseClasses.SetOneShotState(FireWhenReady, true);
    }

    private void StopReadyAnimations() {
        _hasEnoughPower = false;
        for (var i = 0; i < AnimateInOutWhenReady.Length; ++i)
            AnimateInOutWhenReady[i].AnimateOut(AnimateInOutWhenReady[i].ActiveCamera);
        for (int i = 0; i < _emittersReady.Count; ++i)
            _emittersReady[i].emit = false;
        for (var i = 0; i < EnableWhenReady.Length; ++i)
            EnableWhenReady[i].enabled = false;
        for (var i = 0; i < EnableVisualsWhenReady.Length; ++i)
            EnableVisualsWhenReady[i].enabled = false;
    }
}
