/*
 * Exposes a lazily resolved single PickUpCollector: the Instance getter returns the cached
 * component, else one found in the scene, else one added to a named holder object; Start and
 * Update do nothing.
 */
using UnityEngine;


public class PickUpCollector : MonoBehaviour
{
    private static PickUpCollector _instance;
    public static PickUpCollector Instance
    {
        get
        {
            if (_instance == null)
            {
                if (_instance == null)
                {
                    _instance = (PickUpCollector)FindObjectOfType(typeof(PickUpCollector));
                    if (_instance == null)
                    {
                        // The holder name is the same one TrickScorePowerTracker looks up, so both
                        // components can end up on one object.
                        var instantiatedGameObject = GameObject.Find("--INSTANTIATED--");
                        if (instantiatedGameObject != null)
                        {
                            _instance = instantiatedGameObject.AddComponent<PickUpCollector>();
                        }
                        else
                        {
                            var singleton = new GameObject { name = "--INSTANTIATED--" };
                            _instance = singleton.AddComponent<PickUpCollector>();
                        }
                    }
                }
            }
            return _instance;
        }
    }

    // Use this for initialization
    void Start ()
	{
	    
	}

    void Update()
    {
    }

}
