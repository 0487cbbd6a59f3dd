/*
 * Drops a set number of meteors. Start creates MeteorCount fireballs under this transform, and
 * each later enable plays a sound and, after ActivationDelay, starts RainFireballs. That coroutine
 * hands the meteors, one at a time, to their DemonMeteor components once MeteorDuration has
 * passed, then disables the component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class PyrhonSuper : BasicSuper
{
    public GameObject FireballPrefab;
    public AudioClip PyrhonSound;

    public int MeteorCount = 2;
    public float ExtraSuperSpeedBoost = 1;
    public float SlowsCharactersForAmmount = 6;
    public float DebuffLastsForTime = 4;
    public float ActivationDelay = 1f;
    public float FireballRange = 1.8f;
    public float LastForLengthOfTime;

    public float MeteorDurationDelay = 0.4f;
    public float MeteorDuration = 3f;

    public int MoveTowardsFoeOverTime = 100;

    public Vector3 LaunchAfterHitSpeedAndDirection = new Vector3(0f, 1f, 1f);
    public Vector3 ShootThemBackSpeedAndDirection = Vector3.back;

    private float _delay;
    private Transform _transform;
    private bool _enabled;
    
    private void Start()
    {
        _transform = transform;
        _enabled = true;
        enabled = false;
        for (int i = 0; i < MeteorCount; i++)
        {
            // The fireballs are created once at (0,-1,0) and reused on every cast; meteors can be
            // filled here even though it is declared below, since field initializers run before
            // Start.
            GameObject go = Instantiate(FireballPrefab, new Vector3(0, -1, 0), Quaternion.identity) as GameObject;
            go.transform.parent = _transform;
            meteors.Add(go);
        }
    }
    private List<GameObject> meteors = new List<GameObject>();
    private void OnEnable()
    {
        if (!_enabled) return;

        AudioGameMaster.PlaySoundEffect(PyrhonSound);
        RunMethodMaster.Instance.RunFunctionAfterDelay(ActivationDelay, DoSuper, false);
    }



    private void DoSuper()
    {
        StartCoroutine(RainFireballs());

    }
	
	private IEnumerator RainFireballs()
	{
	    float ellapsed = 0;
	    float startTime = Time.time;
	    int i = 0;
	    while (i < MeteorCount)
	    {
            ellapsed = Time.time - startTime;
	        // Elapsed time is read before the wait: with a MeteorDurationDelay of 0.4 and a
	        // MeteorDuration of 3, the reading passes 3 at about 3.2 s, so meteors launch at about
	        // 3.6 s and 4.0 s, or later if frames overrun the waits.
	        yield return new WaitForSeconds(MeteorDurationDelay);
            if (ellapsed > MeteorDuration)
            {
                meteors[i].GetComponent<DemonMeteor>().LaunchMeteorFromPyrhon(_transform, ImmunityToCharacter);
	            i++;
            }
	    }
	    // Clearing enabled lets the next enable fire the move again, as the other supers do.
	    enabled = false;
	}

    private void OnTriggerEnter(Collider other)
    {
        if (!enabled) return;
        if (other == ImmunityToCharacter) return;

    }
}
