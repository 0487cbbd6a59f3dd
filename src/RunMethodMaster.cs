/*
 * Turns every registered transform to the camera's rotation on every fifth physics step, and runs
 * callbacks after a delay through coroutines on itself. Transforms join a static list through
 * AnnounceNewTransform and leave through RemoveTransform; null entries left by destroyed objects
 * are purged on each join and each rotation pass. The lazily created instance lives on a named
 * holder object and persists across scene loads once Start has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RunMethodMaster : MonoBehaviour
{

    private const int UpdateFrequency = 5;
    public const float NormalUpdate = 0.033333335f;
    private static RunMethodMaster _instance;

    private static readonly List<Transform> _onScreenTransforms = new List<Transform>();
    private Quaternion _quaternion;
    /// <summary>
    /// Static, so the step counter is shared by every instance rather than kept per component.
    /// </summary>
    private static int _i = 0;

   
    public static RunMethodMaster Instance
    {
        get
        {
            if (_instance == null)
            {
                if (_instance == null)
                {
                    _instance = (RunMethodMaster)FindObjectOfType(typeof(RunMethodMaster));
                    if (_instance == null)
                    {
                        var instantiatedGameObject = GameObject.Find("--DELETE--");
                        if (instantiatedGameObject != null)
                        {
                            _instance = instantiatedGameObject.AddComponent<RunMethodMaster>();
                        }
                        else
                        {
                            var singleton = new GameObject { name = "--DELETE--" };
                            _instance = singleton.AddComponent<RunMethodMaster>();
                        }
                    }
                }
            }
            return _instance;
        }
    }

    public static void AnnounceNewTransform(Transform myTransform)
    {
        // Duplicates are not checked, so announcing a transform twice keeps two entries, and
        // List.Remove in RemoveTransform drops only the first.
        _onScreenTransforms.RemoveAll(e => e == null);
        _onScreenTransforms.Add(myTransform);
    }

    public static void RemoveTransform(Transform myTransform)
    {
        _onScreenTransforms.Remove(myTransform);
    }


    void FixedUpdate()
    {
        // With UpdateFrequency 5 the counter runs 1 to 4 and returns early; on the fifth call it
        // resets and the rotation pass runs.
        _i++;
        if (_i < UpdateFrequency)
        {
            return;
        }
        
        _i = 0;
        // The counter is already reset here, so with no camera the next attempt comes five steps
        // later.
        if (CameraControls.CurrentVersion == null)
            return;
        _quaternion = CameraControls.CurrentVersion.transform.rotation;
        // Billboards destroyed without RemoveTransform are dropped, as in AnnounceNewTransform.
        _onScreenTransforms.RemoveAll(e => e == null);
        for (int i = 0; i < _onScreenTransforms.Count; i++)
        {
            _onScreenTransforms[i].rotation = _quaternion;
        }

    }

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public delegate void DoFunction();

    /// <summary>
    /// With ignoreTimeScale the deadline is measured on realtimeSinceStartup and polled every
    /// frame; otherwise it uses scaled Time.time polled every NormalUpdate seconds, so the callback
    /// can run up to about one poll late and waits indefinitely while the time scale is zero.
    /// </summary>
    public void RunFunctionAfterDelay(float delay, DoFunction function, bool ignoreTimeScale)
    {
        IEnumerator mycorutine;
        if (ignoreTimeScale)
        {
            mycorutine = DelayedFunction(delay, function);
        }
        else
        {
            mycorutine = TimedDelayedFunction(delay, function);
        }
        StartCoroutine(mycorutine);
    }

    public delegate void DoFunction<in T>(T value);

    public void RunFunctionAfterDelay<T>(float delay, DoFunction<T> function, T parameter, bool ignoreTimeScale)
    {
        IEnumerator mycorutine;
        if (ignoreTimeScale)
        {
            mycorutine = DelayedFunction(delay, function, parameter);
        }
        else
        {
            mycorutine = TimedDelayedFunction(delay, function, parameter);
        }
        StartCoroutine(mycorutine);
    }

    private static IEnumerator TimedDelayedFunction<T>(float delay, DoFunction<T> function, T parameter)
    {
        // The relative delay becomes an absolute deadline: delay 2 at Time.time 10 waits until
        // Time.time passes 12.
        delay += Time.time;
        while (delay > Time.time)
        {
            yield return new WaitForSeconds(NormalUpdate);
        }
        function(parameter);
    }

    private static IEnumerator TimedDelayedFunction(float delay, DoFunction function)
    {
        delay += Time.time;
        while (delay > Time.time)
        {
            yield return new WaitForSeconds(NormalUpdate);
        }
        function();
    }

    private static IEnumerator DelayedFunction<T>(float delay, DoFunction<T> function, T value)
    {
        delay += Time.realtimeSinceStartup;
        while (delay > Time.realtimeSinceStartup)
        {
            yield return null;
        }
        function(value);
    }

    private static IEnumerator DelayedFunction(float delay, DoFunction function)
    {
        delay += Time.realtimeSinceStartup;
        while (delay > Time.realtimeSinceStartup)
        {
            yield return null;
        }
        function();
    }

    [Serializable]
    public class RunningFunction
    {

        public string MethodName;
        public int UpdateFrequency;
        public int CurrentUpdate;

        /// <summary>
        /// Only the method's name is kept, not the delegate, and CurrentUpdate starts at zero.
        /// </summary>
        public RunningFunction(DoFunction method, int updateFrequency)
        {
            UpdateFrequency = updateFrequency;
            MethodName = method.Method.Name;
        }
    }
}
