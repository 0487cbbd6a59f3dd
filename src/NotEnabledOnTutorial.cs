/*
 * Declares an empty component class with no fields, methods or Unity callbacks of its own.
 */
using UnityEngine;

public class NotEnabledOnTutorial : MonoBehaviour 
{
}
