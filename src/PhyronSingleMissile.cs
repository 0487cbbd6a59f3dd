/*
 * Moves one missile onto its target. Start hides the missile's child renderers and emitters and
 * leaves the component disabled until iTween calls StartMissile and then EnableMissile. Enabling
 * restarts SeekTarget, which steps toward TargetTransform. Reaching ExplodeAtDistance reports a
 * smash against the target's collider and plays the explosion particles at the target. Running
 * past DisableMissileAfterTime just hides the missile with no hit.
 */
using UnityEngine;
using System.Collections;

public class PhyronSingleMissile : MonoBehaviour
{
    public float DisableMissileAfterTime = 2f;
    public float ExplodeAtDistance = 0.1f;
    public float LerpTowardsTargetSpeed = 20f;

    public Transform TargetTransform;

    public OneShotObjects[] DestroyExplosionParticles;

    private ParticleEmitter[] _emmiters;
    private MeshRenderer[] _renderers;
    private bool _enabled;
    private Transform _transform;
    // Use this for initialization
    private void Start()
    {
        BaseClasses.CreateObjectInherited(DestroyExplosionParticles, Vector3.zero);
        _emmiters = GetComponentsInChildren<ParticleEmitter>();
        _renderers = GetComponentsInChildren<MeshRenderer>();
        DisableMissile();
        _transform = transform;
        _enabled = true;
        enabled = false;
    }

    /// <summary>
    /// Invoked by name through the launching super's iTween onstart and oncomplete keys, together
    /// with EnableMissile, so these names must stay matched.
    /// </summary>
    private void StartMissile()
    {
        for (int i = 0; i < _emmiters.Length; i++)
        {
            _emmiters[i].emit = true;
        }
        for (int i = 0; i < _renderers.Length; i++)
        {
            _renderers[i].enabled = true;
        }
    }
    private void EnableMissile()
    {
        enabled = true;
    }

    private void DisableMissile()
    {
        for (int i = 0; i < _emmiters.Length; i++)
        {
            _emmiters[i].emit = false;
        }
        for (int i = 0; i < _renderers.Length; i++)
        {
            _renderers[i].enabled = false;
        }
    }

    private void OnEnable()
    {
        if (!_enabled) return;
        // The string form is used because StopCoroutine by name only ends coroutines started by
        // name, which lets a re-enable replace a run already in flight.
        StopCoroutine("SeekTarget");
        StartCoroutine("SeekTarget");
    }

    private IEnumerator SeekTarget()
    {
        yield return null;
        float startTime = Time.time;
        // The enable's frame, so the first step covers the frame waited above.
        float stepTime = startTime - Time.deltaTime;
        while (Vector3.Distance(_transform.position, TargetTransform.position) > ExplodeAtDistance && _enabled)
        {
            if (Time.time - startTime > DisableMissileAfterTime)
            {
                Debug.Log(startTime + " " + Time.time + " " + DisableMissileAfterTime);
                // The coroutine keeps running after the component is disabled, so the break is
                // what exits, and the enabled check below then skips the smash.
                enabled = false;
                break;
            }
            // Moves by the time since the previous step, so speed 20 covers 20 units a second at
            // any frame rate.
            _transform.position = Vector3.MoveTowards(_transform.position, TargetTransform.position, (Time.time - stepTime) * LerpTowardsTargetSpeed);
            stepTime = Time.time;
            yield return new WaitForSeconds(RunMethodMaster.NormalUpdate);
        }
        if (enabled)
        {
            MailBox.Instance.InvokePlayerSmashed(collider, TargetTransform.collider);
            BaseClasses.EnableParticleOneShot(DestroyExplosionParticles, TargetTransform.position);
            enabled = false;
        }
        DisableMissile();
    }
}
