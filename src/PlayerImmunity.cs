using UnityEngine;

/// <summary>
/// Copies the current position into RespawnPoint every frame, so a respawn returns the player to
/// where they last were.
/// </summary>
public class PlayerImmunity : MonoBehaviour
{
    private CharacterBaseMovement _controls;
    private Transform _playerTransform;
    // Use this for initialization
    void Start()
    {
        this._controls = this.GetComponent<CharacterBaseMovement>();
        this._playerTransform = this.transform;
    }

    // Update is called once per frame
    void Update()
    {
        // Does nothing without a CharacterBaseMovement on this object.
        if (this._controls == null)
            return;
        this._controls.RespawnPoint = this._playerTransform.position;
    }
}
