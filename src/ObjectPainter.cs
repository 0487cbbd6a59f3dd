using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable so Unity can store the index array.
/// </summary>
[System.Serializable]
public class ArrayIndexes 
{
    public int[] Indexes;
}

/// <summary>
/// Summary:
///     Object Painter:
///     Holds the painting tool's settings, the prefabs to paint
///     and a randomly scaled preview of the chosen object.
/// </summary>
public class ObjectPainter : MonoBehaviour
{
    public List<GameObject> PrefabPaintingObject = new List<GameObject>();

    [HideInInspector] 
    public bool WindowIsActive;
    [HideInInspector]
    public bool ToolIsArmed;
    [HideInInspector]
    public bool IgnoreSimpleColliders;
    [HideInInspector]
    public bool FaceSurfaceDirection;
    [HideInInspector]
    public RotationValues RotateObjectTo;
    [HideInInspector]
    public GameObject ChosenPaintingObject;

    /// <summary>
    /// Unset fields are 0 and serialized ones can come back as NaN; the getters replace both with
    /// defaults.
    /// </summary>
    private float _minimumScale;
    private float _maximumScale;

    [HideInInspector]
    public float MinimumScale
    {
        get
        {
            // Remove >0 Glitch
            if (Mathf.Approximately(_minimumScale, 0))
            {
                // A zero min or max scale would shrink the preview to nothing, so 0.9 is used
                // instead.
                _minimumScale = 0.9f;
            }

            // Remove The NAN
            if (float.IsNaN(_minimumScale))
            {
                _minimumScale = 0.9f;
            }

            return _minimumScale;
        }

        set
        {
            // So the scale rate doesn't disappear because object has a new scale atribute
            _minimumScale = value;

            // Update if drastic change has happened
            if (VisualTransform != null)
            {
                // The preview is rescaled when set, to a random size in [min, max]; for example
                // 0.9..1.1 scales it by up to ±10%.
                VisualTransform.localScale = Vector3.one * Random.Range(MinimumScale, MaximumScale);
            }
        }
    }

    [HideInInspector]
    public float MaximumScale
    {
        get 
        {
            // Remove >0 Glitch
            if (Mathf.Approximately(_maximumScale, 0))
            {
                _maximumScale = 1.1f;
            }

            // Remove The NAN
            if(float.IsNaN(_maximumScale))
            {
                _maximumScale = 1.1f; 
            }

            return _maximumScale;
        }
        
        set
        {
            // So the scale rate doesn't disappear because object has a new scale atribute
            _maximumScale = value;

            // Update if drastic change has happened
            if(VisualTransform != null)
            {
                VisualTransform.localScale = Vector3.one * Random.Range(MinimumScale, MaximumScale);
            }
        }
    }
    
    // Visual Object Instance
    private GameObject _visualObject;
    public GameObject VisualObject
    {
        get
        {
            return _visualObject;
        }
        set
        {
            // Destroy the visual
            if (_visualObject != null)
            {
                // DestroyImmediate is used because Destroy is deferred and does not run in edit
                // mode.
                DestroyImmediate(_visualObject);
            }

            // Check for null first
            if (value == null)
            {
                // Passing null removes the preview and leaves VisualTransform pointing at the
                // destroyed object.
                return;
            }

            // Create the visual
            _visualObject = Instantiate(value) as GameObject;
            VisualTransform = _visualObject.transform;

            // Apply scaling
            VisualTransform.localScale = Vector3.one * Random.Range(MinimumScale, MaximumScale);

        }
    }

    // access to visual transform
    public Transform VisualTransform { get; private set; }

    // values rotation xyz key bind
    public RotationValues KeyBindValueChange(EventModifiers modifiers, XYZ key, RotationValues values)
    {
        // Modifier Shift
        if (modifiers == EventModifiers.Shift)
        {
            // Switch Cases
            switch (key)
            {
                case XYZ.x:
                    {
                        values.random.x = !values.random.x;
                        break;
                    }
                case XYZ.y:
                    {
                        values.random.y = !values.random.y;
                        break;
                    }
                case XYZ.z:
                    {
                        values.random.z = !values.random.z;
                        break;
                    }
            }
        }

        // Any Other Modifiers
        else
        {
            //Switch On Key
            switch (key)
            {
                case XYZ.x:
                    {
                        ResetQuaternion(values.random.x, out values.rotateto.x);
                        break;
                    }
                case XYZ.y:
                    {
                        ResetQuaternion(values.random.y, out values.rotateto.y);
                        break;
                    }
                case XYZ.z:
                    {
                        ResetQuaternion(values.random.z, out values.rotateto.z);
                        break;
                    }
            }
        }

        return values;
    }

    // Reset Quat
    public void ResetQuaternion(bool isRandom, out int toValue)
    {
        // Random.Range with ints excludes the upper bound, so the result is 0..359.
        toValue = isRandom ? Random.Range(0, 360) : 0;
    }
}
