/*
 * Plays a chain of sprite path animations one entry at a time, using iTween to move each entry's
 * sprite and optional trail mesh along that entry's tween paths. RunAnimationSequence moves to the
 * next entry and starts a 0-to-1 value tween. Its update callback, MoveAlongPath, places the
 * sprite at that fraction of the current path. Its completion callback, PathComplete, starts the
 * entry's next path, or moves on through ReRunAnimation after the last one, which can loop back to
 * the first entry. The two index fields carry the position between callbacks, and _enabled gates
 * all of them.
 */
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class RunPathAnimations : MonoBehaviour
{
    public PathStates[] RunSequentialPaths;

    public iTween.EaseType UsingEaseType;
    private Vector3[] _pathNodes;

    public bool PlayAutomatically;
    public bool IgnoreTimeScale = false;
    public bool RepeatPath;

    private GameObject _currentGameObject;
    private Sprite _currentSprite;
    private SetPathTween _currentPath;

    /// <summary>
    /// Starts at -1 because RunAnimationSequence increments before reading, so its first call lands
    /// on entry 0.
    /// </summary>
    private int _currentGameObjectIndex = -1;
    private int _currentPathIndex;
    private bool _runningPath;

    private GameObject _gameObject;
    /// <summary>
    /// Set in OnEnable and cleared in OnDisable. While it is false, RunAnimationSequence,
    /// ReRunAnimation and PathComplete do nothing, so tween callbacks that fire after disabling are
    /// ignored.
    /// </summary>
    private bool _enabled;

    [Serializable]
    public class PathStates
    {
        [HideInInspector]
        public GameObject PathGameObject;

        public Sprite PathSpriteObject;
		public OptimisedMeshTrail EmittingMesh;

        public Vector3 AtOffSet;

        public SetPathTween[] TweensInOrderOfAction;
    }

    private void OnDisable()
    {
        // Only disabling this component passes this check. Deactivating the GameObject leaves
        // enabled true, so trails and sprites are left as they are.
        if (this.enabled)
            return;

        _enabled = false;

        foreach (
                var pathStates in
                    RunSequentialPaths.Where(path => path.EmittingMesh != null))
        {
            pathStates.EmittingMesh.Emit = false;
        }

        foreach (
            var path in
                RunSequentialPaths.Where(path => path.PathSpriteObject != null))
        {
            path.PathSpriteObject.enabled = false;
        }
    }

    private void OnEnable()
    {
        _enabled = true;
        // Calling Start here clears leftover tweens and restarts from entry 0 on each re-enable.
        // Unity also calls Start on its own before the first frame.
        Start();
    }

    private void Awake()
    {
        _gameObject = gameObject;
        for (int i = 0; i < RunSequentialPaths.Length; i++)
        {
            if (RunSequentialPaths[i].PathSpriteObject != null)
            {
                RunSequentialPaths[i].PathGameObject = RunSequentialPaths[i].PathSpriteObject.gameObject;
            }
        }
    }

    void Start()
    {
        // iTween adds its tweens as components on the target, so removing them stops an old tween
        // from still calling MoveAlongPath or PathComplete.
        var iTweens = GetComponents<iTween>();
        for (int i= 0; i < iTweens.Length; i++)
        {
            Destroy(iTweens[i]);
        }
        _currentGameObjectIndex = -1;

        if(PlayAutomatically)
            RunAnimationSequence();
    }

    /// <summary>
    /// RunAnimationSequence: FALSE = Sequence Complete
    /// </summary>
    /// <returns></returns>
    public bool RunAnimationSequence()
    {
        // Returns false without starting anything when disabled, past the last entry, when the
        // entry has no tweens, or when its first tween or game object is null. Otherwise it hides
        // the previous sprite and starts the entry's first tween.
        if (!_enabled)
        {
            return false;
        }

        _currentGameObjectIndex++;
        _currentPathIndex =0;
        

        if (RunSequentialPaths.Length == _currentGameObjectIndex)
            return false;
        else
        {
            _currentGameObject = RunSequentialPaths[_currentGameObjectIndex].PathGameObject;
            _currentSprite = RunSequentialPaths[_currentGameObjectIndex].PathSpriteObject;

            if (RunSequentialPaths[_currentGameObjectIndex].TweensInOrderOfAction.Length == _currentPathIndex)
                return false;
            else
            {
                _currentPath = RunSequentialPaths[_currentGameObjectIndex].TweensInOrderOfAction[_currentPathIndex];
            }
        }

        if (_currentPath == null || RunSequentialPaths[_currentGameObjectIndex].PathGameObject == null)
            return false;

        //Disable the previous image, or the last one if this is the first image
        if (_currentGameObjectIndex == 0)
            RunSequentialPaths[RunSequentialPaths.Length - 1].PathSpriteObject.enabled = false;
        else
            RunSequentialPaths[_currentGameObjectIndex - 1].PathSpriteObject.enabled = false;
        
        _pathNodes = _currentPath.Nodes.ToArray();

        // TraversePathAtSpeed is passed as the tween duration in seconds. iTween calls
        // MoveAlongPath and PathComplete by name, so those strings must match the method names.
        iTween.ValueTo(
            _gameObject, iTween.Hash("from", 0f, "to", 1f, "time", _currentPath.TraversePathAtSpeed,
            "onupdate", "MoveAlongPath","easetype",UsingEaseType,
            "ignoretimescale",IgnoreTimeScale,
            "oncomplete", "PathComplete"));
        return true;
    }

    //Move the game object along and match the mesh trail emitter object wtih the create offset
    void MoveAlongPath(float percentage)
    {
        // Percentage is the eased tween value; 0.5 puts the object halfway along _pathNodes. The
        // sprite is shown here rather than at the entry's start.
        _currentSprite.enabled = true;
        iTween.PutOnPath(_currentGameObject, _pathNodes, percentage);
        
        //Do nothing if the game object does not exist or doesnt have an emit particle value
        if (RunSequentialPaths[_currentGameObjectIndex].EmittingMesh == null) return;

        // The trail is placed on the same point and then shifted by AtOffSet. Emission is switched
        // on each update and back off in PathComplete.
        iTween.PutOnPath(RunSequentialPaths[_currentGameObjectIndex].EmittingMesh.gameObject, _pathNodes, percentage);

        RunSequentialPaths[_currentGameObjectIndex].EmittingMesh.transform.position +=
            RunSequentialPaths[_currentGameObjectIndex].AtOffSet;

        RunSequentialPaths[_currentGameObjectIndex].EmittingMesh.Emit = true;
    }

    void ReRunAnimation()
    {
        if (!_enabled)
        {
            return;
        }
     
        // Resetting to -1 happens only when advancing fails and RepeatPath is set. With 3 entries,
        // after entry 2 the index reaches 3 and the call returns false; the restart then lands on
        // entry 0 and hides entry 2's sprite as the last one.
        if (RunAnimationSequence())
            return;

        if (!RepeatPath)
            return;

        _currentGameObjectIndex = -1;
        RunAnimationSequence();
    }

    void PathComplete()
    {
        if (!_enabled)
        {
            return;
        }

        if (RunSequentialPaths[_currentGameObjectIndex].EmittingMesh != null)
        {
            RunSequentialPaths[_currentGameObjectIndex].EmittingMesh.Emit = false;
        }

        // With 2 tweens, the index goes 0 to 1 and the next tween starts; then it goes 1 to 2,
        // which equals the length and hands over to the next entry.
        _currentPathIndex++;

        //All paths done, start the next game object and check if that game object is valid etc
        if (RunSequentialPaths[_currentGameObjectIndex].TweensInOrderOfAction.Length == _currentPathIndex)
        {
            ReRunAnimation();
            return;
        }
        else
        {
            _currentPath = RunSequentialPaths[_currentGameObjectIndex].TweensInOrderOfAction[_currentPathIndex];

            if (_currentPath == null)
            {
                ReRunAnimation();
                return;
            }
            else
            {
                _pathNodes = _currentPath.Nodes.ToArray();
                iTween.ValueTo(_gameObject,
                    iTween.Hash("from", 0, "to", 1, "time", _currentPath.TraversePathAtSpeed,
                        "easetype", UsingEaseType, "onupdate", "MoveAlongPath", "oncomplete", "PathComplete","ignoretimescale",IgnoreTimeScale));

                return;
            }
        }

    }
}
