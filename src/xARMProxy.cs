/// <summary>
/// Empty MonoBehaviour marked ExecuteInEditMode, adding no fields or behaviour itself.
/// </summary>
[UnityEngine.ExecuteInEditMode]
public class xARMProxy : UnityEngine.MonoBehaviour
{
	
}
