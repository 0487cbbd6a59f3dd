/*
 * Animates the player's power bar. MailBox supplies the player's name and power amounts, and each
 * amount sets a target width. A coroutine eases the bar's x scale toward that target while spark
 * particles follow the bar's end. Super particles turn on and off with super announcements for the
 * same player. Announcements for other names are ignored, and until AssignPlayerControls fires the
 * name is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerPowerBar : MonoBehaviour {
    
    public float MaxBarLength = 1f;
    public float LerpSpeed = 1f;
    public List<OneShotObjects> StaticSparkParticles;
    public List<OneShotObjects> StaticSuperParticles;
    
    private string _playerName = string.Empty;
    private Transform _transform;
    private float _target;
    private float _prevX;
    private Vector3 _position;
    private readonly List<ParticleEmitter> _sparkEmitters = new List<ParticleEmitter>();
    private readonly List<ParticleEmitter> _superEmitters = new List<ParticleEmitter>();

    /// <summary>
    /// The bar starts at full scale 1 and shrinks toward a target of 0 until a power amount
    /// arrives.
    /// </summary>
    private float _x = 1f;
  
    void Start() {
        _position = transform.position;
        BaseClasses.CreateObjectInherited(StaticSparkParticles, transform);
        BaseClasses.CreateObjectInherited(StaticSuperParticles, transform);

        // Emitters are taken from the spawned one-shot objects and start with emission off, so
        // particles show only when bar motion or a super turns them on.
        foreach (var obj in StaticSparkParticles)
            _sparkEmitters.Add(obj.OneShotObject.GetComponent<ParticleEmitter>());

        foreach (var emitter in _sparkEmitters)
            emitter.emit = false;

        foreach (var obj in StaticSuperParticles)
            _superEmitters.Add(obj.OneShotObject.GetComponent<ParticleEmitter>());

        foreach (var emitter in _superEmitters)
            emitter.emit = false;

        MailBox.Instance.AssignPlayerControls += AssignPointSystem;
        MailBox.Instance.PowerBarAmmount += SetPoints;
        MailBox.Instance.AnnounceSuperActive += ActivateSuperAnimation;
        MailBox.Instance.AnnounceSuperInactive += DeactivateSuperAnimation;
        _transform = transform;
        GetComponent<MeshRenderer>();
        StartCoroutine(DynamicBarUpdate());
    }

    private void AssignPointSystem(Transform player) {
        _playerName = player.name;
    }

    private void DeactivateSuperAnimation(string charname) {
        if (charname != _playerName)
            return;
        foreach (var emitter in _superEmitters)
            emitter.emit = false;
    }

    private void ActivateSuperAnimation(string charname) {
        if (charname != _playerName)
            return;
        foreach (var emitter in _superEmitters)
            emitter.emit = true;
    }

    private void SetPoints(string charname, int ammount) {
        if (_playerName != charname)
            return;
        // The amount is scaled to the tracker's maximum and then to this bar's length, e.g. 50
        // against a tracker maximum of 100 with MaxBarLength 1 gives 0.5.
        _target = (float)ammount/(float)TrickScorePowerTracker.Instance.MaxBarLength*MaxBarLength;
    }
    
    private IEnumerator DynamicBarUpdate() {
        while (true) {
            // The bar updates only every fourth frame, and each step uses a single frame's
            // deltaTime, so it moves roughly LerpSpeed/4 units per second.
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            _x = Mathf.MoveTowards(_x, _target, Time.deltaTime*LerpSpeed);
            // Sparks emit only while the width has changed since the last update. They sit at the
            // bar's end, 1.6 units along x per unit of scale from the start position and 3 units
            // back along z.
            if (Mathf.Approximately(_prevX, _x)) { 
                foreach (var emitter in _sparkEmitters)
                    emitter.emit = false;
            }
            else {
                foreach (var emitter in _sparkEmitters) {
                    emitter.transform.position = _position + (Vector3.right*_x*1.6f) + Vector3.forward*-3f;
                    emitter.emit = true;
                }
            }
            _transform.localScale = new Vector3 (_x, 1f, 1f);
            _prevX = _x;
        }
    }
}
