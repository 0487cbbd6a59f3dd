using UnityEngine;

/// <summary>
/// Marker component: a hint slide that has it is shown with the large speech bubble.
/// </summary>
public class UseLargeSpeechBubble : MonoBehaviour
{
    /// <summary>
    /// Indicates that the player only using larger format speach bubble for that tutorial slides
    /// </summary>
}
