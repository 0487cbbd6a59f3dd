/*
 * Places two hint arrows, left for the upper path and right for the bottom path, at a split in a
 * grind rail, and animates them as the player passes. When MailBox assigns player controls,
 * SpawnArrows creates each arrow as a child of the player and records the player's collider.
 * Entering this object's trigger starts the arrows' ping-pong animations and fades them in, and
 * leaving it reverses that. A trick for a lane fires the matching arrow's decision effects. The
 * arrows, their animation lists and the player collider are static, so every hinter in the scene
 * shares one left arrow and one right arrow.
 */
using System.Collections.Generic;
using UnityEngine;

public class GrindingDecisionHinters : MonoBehaviour
{
    /// <summary>
    /// The split on this object; it adds this component in its Awake.
    /// </summary>
    [HideInInspector]
    public SplitPathsDecision MasterDecision;

    public Vector3 AtOffSet = new Vector3(-0.1F, 0.2F,0.1F);

    /// <summary>
    /// Loaded once in Awake from Resources; the as-cast leaves it null if that resource is missing
    /// or is not a GameObject.
    /// </summary>
    private GameObject _arrowsToSpawnFromPrefabs;
    /// <summary>
    /// A 90 degree turn about z, applied to each arrow once it has been spawned.
    /// </summary>
    private static readonly Quaternion pointdownwards = Quaternion.Euler(0,0,90f);

    /// <summary>
    /// Shared by all instances: the first hinter that serves the upper path spawns this arrow, and
    /// later hinters reuse it instead of spawning another.
    /// </summary>
    private static Transform _arrowLeft;
    private static List<MonoBehaviour> _leftAnimationComponents = new List<MonoBehaviour>();
    private static IdleMenuState _arrowLeftAnimate;
    private static Transform _arrowRight;
    private static List<MonoBehaviour> _rightAnimationComponents = new List<MonoBehaviour>();
    private static IdleMenuState _arrowRightAnimate;
    /// <summary>
    /// Set on each SpawnArrows call; trigger and trick events from any other collider are ignored.
    /// </summary>
    private static Collider _playerCollider;

    private static GrindingHintArrowGraphics _leftParticleGraphics;
    private static GrindingHintArrowGraphics _rightParticleGraphics;


    void Awake()
    {
        MasterDecision = GetComponent<SplitPathsDecision>();
        if (MasterDecision == null)
        {
            // Awake throws when this object has no SplitPathsDecision.
            throw new System.Reflection.TargetException("You must have this dynamically spawned by a split path decision.");
        }

        // The subscriptions come after the throw, so an object without a SplitPathsDecision never
        // handles these events.
        MailBox.Instance.AssignPlayerControls += SpawnArrows;
        MailBox.Instance.TrickForLane += SpawnDecision;
        _arrowsToSpawnFromPrefabs = Resources.Load("worldhintarrow") as GameObject;
    }

    private void SpawnDecision(Collider characterCollider, CharacterTrick toTrick)
    {
        if (characterCollider != _playerCollider) return;
        // An UpTrick picks the upper path and any other trick picks the bottom path, and each
        // fires only if this split offers that path.
        if (toTrick == CharacterTrick.UpTrick)
        {
            if (MasterDecision.IsUpperPath)
            {
                _leftParticleGraphics.DecisionMade();
            }
        }
        else
        {
            if (MasterDecision.IsBottomPath)
            {
                _rightParticleGraphics.DecisionMade();
            }
        }
    }

    private void SpawnArrows(Transform player)
    {
        // The null check leaves an arrow that already exists in place, so the shared arrow is
        // spawned only once.
        if (MasterDecision.IsUpperPath && _arrowLeft == null)
        {
            // The list is cleared before it is refilled, so it holds only the components of the
            // arrow that was just made.
            _leftAnimationComponents.Clear();
            // For example, with the player at the origin, a spawn x of 2 and the default AtOffSet,
            // the arrow lands at (-2 + 0.1, 0.2, 0.1) = (-1.9, 0.2, 0.1).
            var toPos = player.position + Vector3.left*CharacterSpawners.DefaultSpawnPositions[0].x + Vector3.left*AtOffSet.x + Vector3.up*AtOffSet.y + Vector3.forward * AtOffSet.z;
            _arrowLeft = BaseClasses.CreateObjectInherited(_arrowsToSpawnFromPrefabs, player, toPos).transform;
            _arrowLeft.rotation = pointdownwards;
            _leftAnimationComponents.AddRange(_arrowLeft.GetComponents<MovePingPong>());
            _leftAnimationComponents.AddRange(_arrowLeft.GetComponents<ScalePingPong>());
            _leftAnimationComponents.AddRange(_arrowLeft.GetComponents<SimpleAdditiveRotation>());
            // The ping-pong and rotation animations stay off until the player enters the trigger.
            foreach (var pong in _leftAnimationComponents)
            {
                pong.enabled = false;
            }
            _arrowLeft.name = "--LeftHint";
               _arrowLeftAnimate = _arrowLeft.GetComponent<IdleMenuState>();
            _arrowLeftAnimate.AnimateOut(_arrowLeftAnimate.ActiveCamera);
            // AnimateOut and a zero scale together make the arrow start hidden.
            _arrowLeft.localScale = Vector3.zero;
            _leftParticleGraphics = _arrowLeft.GetComponent<GrindingHintArrowGraphics>();
            Debug.Log(_leftParticleGraphics);
            _leftParticleGraphics.SpawnParticles();
        }
        if (MasterDecision.IsBottomPath && _arrowRight == null)
        {
            _rightAnimationComponents.Clear();
            // AtOffSet.x is applied to the right here, mirroring the left arrow; with a spawn x of
            // -2 and the default offset, x = 2 - 0.1 = 1.9.
            var toPos = player.position + Vector3.left * CharacterSpawners.DefaultSpawnPositions[2].x + Vector3.right * AtOffSet.x + Vector3.up*AtOffSet.y +Vector3.forward*AtOffSet.z;
            _arrowRight = BaseClasses.CreateObjectInherited(_arrowsToSpawnFromPrefabs, player, toPos).transform;
            _arrowRight.rotation = pointdownwards;
            _arrowRightAnimate = _arrowRight.GetComponent<IdleMenuState>();
            _rightAnimationComponents.AddRange(_arrowRight.GetComponents<MovePingPong>());
            _rightAnimationComponents.AddRange(_arrowRight.GetComponents<ScalePingPong>());
            _rightAnimationComponents.AddRange(_arrowRight.GetComponents<SimpleAdditiveRotation>());
            foreach (var pong in _rightAnimationComponents)
            {
                pong.enabled = false;
            }
            _arrowRight.name = "--RightHint";
            _arrowRightAnimate.AnimateOut(_arrowRightAnimate.ActiveCamera);
            _arrowRight.localScale = Vector3.zero;
            _rightParticleGraphics = _arrowRight.GetComponent<GrindingHintArrowGraphics>();
            Debug.Log(_rightParticleGraphics, this);
            _rightParticleGraphics.SpawnParticles();
        }

        // Recorded even when both arrows already exist, so the collider always follows the latest
        // player assignment.
        _playerCollider = player.collider;
    }


    void OnTriggerEnter(Collider other)
    {
        if (other != _playerCollider) return;

        // The left arrow is handled first; the early return below ends the method when there is no
        // bottom path.
        if (MasterDecision.IsUpperPath)
        {
            Debug.Log(_leftParticleGraphics, this);
            _leftParticleGraphics.AreaEntered();
            foreach (var pong in _leftAnimationComponents)
            {
                pong.enabled = true;
            }
            _arrowLeftAnimate.AnimateIn(_arrowLeftAnimate.ActiveCamera);
        }

        // Any split offering the bottom path also starts the right arrow, so both can show at
        // once.
        if (!MasterDecision.IsBottomPath) return;
        _rightParticleGraphics.AreaEntered();
        foreach (var pong in _rightAnimationComponents)
        {
            pong.enabled = true;
        }
        _arrowRightAnimate.AnimateIn(_arrowRightAnimate.ActiveCamera);
    }

    void OnTriggerExit(Collider other)
    {
        if (other != _playerCollider) return;

        // This mirrors OnTriggerEnter: the animations stop and the arrows fade out, but they stay
        // in place for the next entry.
        if (MasterDecision.IsUpperPath)
        {
            foreach (var pong in _leftAnimationComponents)
            {
                pong.enabled = false;
            }

            _arrowLeftAnimate.AnimateOut(_arrowLeftAnimate.ActiveCamera);
        }

        if (!MasterDecision.IsBottomPath) return;

        foreach (var pong in _rightAnimationComponents)
        {
            pong.enabled = false;
        }

        _arrowRightAnimate.AnimateOut(_arrowRightAnimate.ActiveCamera);
    }
}
