/*
 * Gives each super the one collider its hit checks skip.
 */
using UnityEngine;

public class BasicSuper : MonoBehaviour {
    public Collider ImmunityToCharacter;
}
