/*
 * Static helpers for spawning prefabs and particle holders, switching objects on and off, copying
 * components by reflection, and reading the screen or editor game view aspect. Most
 * CreateObjectInherited overloads instantiate first, then parent the instance and set local
 * values, so world positions keep their world pose while scale and local offsets are read relative
 * to the new parent. Overloads taking OneShotObjects or EmitterObjects write each new instance
 * back into its element and call SetNewParticle, so the collection then refers to live objects,
 * not prefabs. World-placed effects are grouped under one root object that is created on first
 * use.
 */
using System;
using UnityEngine;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;

public class BaseClasses : MonoBehaviour
{
	/// <summary>
	/// Created on first use and reused afterwards as the shared parent for world-placed effects.
	/// </summary>
	private static Transform _rootParent;
    private static Transform RootParent{
        get {
            if(_rootParent != null)	return _rootParent;		
            _rootParent = new GameObject("||Stage_One_Shot_Objects||").transform;

            return _rootParent;
        }
    }
    public static bool AspectIsIpad()
    {
        // Width over height below 1.4: 1024x768 gives 1.33 (true), 1136x640 gives 1.78 (false).
        return ((float)Screen.width / Screen.height) < 1.4f;
    }

	public static Vector2 GetMainGameViewSize()
	{
		// Calls a non-public static editor method through reflection, so it needs the UnityEditor
		// assembly to be loaded.
		Type T = Type.GetType("UnityEditor.GameView,UnityEditor");
		MethodInfo GetSizeOfMainGameView = T.GetMethod("GetSizeOfMainGameView",BindingFlags.NonPublic|BindingFlags.Static);
		System.Object Res = GetSizeOfMainGameView.Invoke(null,null);
		return (Vector2)Res;
	}
	public static float GetAspectRatioFloat()
	{
		// Queries the game view twice; a 960x640 view gives 1.5.
		return BaseClasses.GetMainGameViewSize().x/BaseClasses.GetMainGameViewSize().y;
	}
	public static Component CutAndPasteComponent(Component script, GameObject target)
	{
        // The copy is made before DestroyImmediate, so the values are read while the source still
        // exists.
        Component pastedComponent = CopyAndPasteComponent(script, target);
        DestroyImmediate(script);
        return pastedComponent;
	}
	public static Component CopyAndPasteComponent(Component script, GameObject target)
	{

        Component pastedComponent = target.AddComponent(script.GetType());
        // GetFields with no flags yields public fields only. Constants are dropped because they
        // cannot be set. Properties and private fields are not copied, and reference-typed values
        // end up shared, not cloned.
        FieldInfo[] fields = pastedComponent.GetType().GetFields().Where(f => !f.IsLiteral).ToArray();

        foreach (FieldInfo field in fields)
        {
            field.SetValue(pastedComponent, field.GetValue(script));
        }//end foreach

        return pastedComponent;

	}
	
	public static void UnChildTransform(Transform unTransform)
	{
        Transform getParent = unTransform.parent;
        // The array is filled before any reparenting and includes unTransform itself, which the
        // parent test filters out. Only direct children move up to the grandparent, and inactive
        // children are not returned by default, so they stay put.
        Transform[] transChildren = unTransform.GetComponentsInChildren<Transform>();
        foreach (Transform hisTransform in transChildren.Where(hisTransform => hisTransform.parent == unTransform))
            hisTransform.parent = getParent;
	}
	
	public static GameObject[] SetRecursiveChildren(GameObject parent)
	{
	    // Includes the parent object itself along with its active descendants.
	    return parent.GetComponentsInChildren<Transform>().Select(child => child.gameObject).ToArray();
	}
    public static MeshRenderer[] SetRecursiveChildren(Transform parent)
    {
        return parent.GetComponentsInChildren<MeshRenderer>();
    }

    public static void SetAllActiveStates(GameObject[] objects, bool toState)
	{
		for(int index = 0; index < objects.Length; index++)
		{
			// Null entries are skipped.
			if(objects[index] != null)
			    objects[index].gameObject.active = toState;
		}
	}
    public static void SetAllActiveStates(MeshRenderer[] objects, bool toState)
    {
        for (int index = 0; index < objects.Length; index++)
        {
            objects[index].enabled = toState;
        }//end for
    }

    public static void SetSingleListActive(List<GameObject> gameObjects, int index)
	{
		for(int tIndex = 0; tIndex < gameObjects.Count; tIndex++)
		{
			// Only the element at index ends up active, e.g. index 1 of three gives off, on, off;
			// an index outside the list turns every element off.
			gameObjects[tIndex].active = tIndex == index;
		}	
	}
	
	public static List<T> SetInitializedList<T>(List<T> myList, T value, int count)
	{		
		// Trims from the end or pads with value until Count equals count, changing and returning
		// the same list. A list of 4 with count 2 loses its last two items, and padding with a
		// reference type adds the same reference repeatedly.
		while(myList.Count != count)
		{
			if(myList.Count > count)
				myList.RemoveAt(myList.Count - 1);
			else
				myList.Add(value);
		}	
		return myList;
	}
	
	 public static GameObject CreateObjectInherited(GameObject spawnObject, Transform parent, Dictionary<string, Vector3> values, string newName)
    {
        spawnObject = CreateObjectInherited(spawnObject, parent, values);
        spawnObject.name = newName;
        return spawnObject;
    }

    public static T CreateObjectInherited<T>(T spawnObject, Transform parent, Dictionary<string, Vector3> values) where T : class
    {
        //Determine Type
        if (spawnObject is GameObject)
        {

            //Set Base Stats To none
            var gameObject = spawnObject as GameObject;
            // Defaults: world origin, no rotation, and the prefab's own local scale.
            var setPos = Vector3.zero;
            var setRot = Quaternion.identity;
            var setScale = gameObject.transform.localScale;

            //Read what is in the dictionary
            foreach (var obj in values)
            {
                // Keys are applied in the dictionary's enumeration order, so a later position or
                // rotation key overrides an earlier one; unknown keys are ignored.
                switch (obj.Key)
                {
                    //Set Position
                    case "position":
                        setPos = obj.Value;
                        break;
                    //Set to Local Position
                    case "localposition":
                        // Adds only the parent's world position, not its rotation or scale: a
                        // parent at (10,0,0) and value (1,2,0) give (11,2,0).
                        setPos = (parent == null ? obj.Value : (obj.Value + parent.transform.position));
                        break;
                    //Set Rotation
                    case "rotation":
                        setRot = Quaternion.Euler(obj.Value);
                        break;
                    //Sets Local Rotation
                    case "localrotation":
                        setRot = (parent == null ? Quaternion.Euler(obj.Value) : (parent.rotation * Quaternion.Euler(obj.Value)));
                        break;
                    //Set Scale
                    case "scale":
                        setScale = obj.Value;
                        break;
                }//end switch          
            }//end foreach
                            
            gameObject = (GameObject)Instantiate(gameObject, setPos, setRot);
            // Parenting after Instantiate keeps the world pose; scale is set afterwards, so it is
            // local to the new parent.
            gameObject.transform.parent = parent;
            gameObject.transform.localScale = setScale;

            return gameObject as T;
        }//end if

        if (spawnObject is OneShotObjects[])
        {
            //cast it as a object array!
            var oneShots = spawnObject as OneShotObjects[];

            //Get Points from the array
            var atPos = new Vector3[oneShots.Length]; 
            // Each element starts from its own OffSet and AtRotation; the dictionary entries are
            // then added to, or multiplied onto, every element alike.
            for(var index = 0; index < atPos.Length; index++)
                atPos[index] = oneShots[index].OffSet;

            var rotations = new Quaternion[oneShots.Length];
            for (var index = 0; index < rotations.Length; index++)
                rotations[index] = Quaternion.Euler(oneShots[index].AtRotation);

            //Get Scale Array
            Vector3[] scale = null;
            
            foreach(var obj in values)
            {
                switch(obj.Key)
                {
                    case "position":
                        for (var index = 0; index < atPos.Length; index++) atPos[index] += obj.Value;
                        break;

                    case "localposition":
                        if (parent == null)
                        {
                            for (var index = 0; index < atPos.Length; index++) atPos[index] += obj.Value;
                        }
                        else
                        {
                            for (var index = 0; index < atPos.Length; index++) atPos[index] += obj.Value + parent.position;
                        }//end if
                        break;

                    case "rotation":
                        for (var index = 0; index < rotations.Length; index++) rotations[index] *= Quaternion.Euler(obj.Value);
                        break;

                    case "localrotation":
                        if (parent == null)
                        {
                            for (var index = 0; index < rotations.Length; index++) rotations[index] *= Quaternion.Euler(obj.Value);
                        }
                        else
                        {
                            // With a parent, the parent rotation comes first, then the element's
                            // own rotation, then the requested one.
                            for (var index = 0; index < rotations.Length; index++) rotations[index] = parent.rotation * rotations[index] * Quaternion.Euler(obj.Value);
                        }//end if
                        break;

                    case "scale":
                        // Scale is only touched when this key is present; otherwise instances keep
                        // the prefab's scale.
                        scale = new Vector3[oneShots.Length];
                        for (var index = 0; index < scale.Length; index++) scale[index] = obj.Value;
                        break;
                }//end switch    
            }//end foreach

            for (var index = 0; index < oneShots.Length; index++)
            {
                // Overwrites the element's prefab reference with the new instance before
                // SetNewParticle runs on it.
                oneShots[index].OneShotObject = (GameObject) Instantiate(oneShots[index].OneShotObject, atPos[index], rotations[index]);
                oneShots[index].SetNewParticle();

                if (parent != null)
                    oneShots[index].OneShotObject.transform.parent = parent;
                if (scale != null)
                    oneShots[index].OneShotObject.transform.localScale = scale[index];
            }//end for

            return oneShots as T;
        }//end if

        
        // Any T other than GameObject or OneShotObjects[] yields null.
        return (T)(object)null;
    }

	//Inherited Creation via OneShotObjectComponents
	public static void CreateObjectInherited(IEnumerable<EmitterObjects> particles, Transform inheritParent)
	{
		foreach(var objectr in particles)
		{
			// Instantiated at the origin, then placed by local position and rotation, so OffSet
			// and AtRotation are read relative to inheritParent. The element now holds the
			// instance, so a second call on the same list clones that instance.
			objectr.EmittingObject = (GameObject) Instantiate(objectr.EmittingObject, Vector3.zero, Quaternion.Euler(Vector3.zero));
			objectr.EmittingObject.transform.parent = inheritParent;	
			objectr.EmittingObject.transform.localPosition = objectr.OffSet;
			objectr.EmittingObject.transform.localRotation = Quaternion.Euler(objectr.AtRotation);
            objectr.SetNewParticle();
		}//end foreach
	}
	//Creation of World Based Particle Effects
	public static void CreateObjectInherited(IEnumerable<EmitterObjects> particles, Vector3 atPoint)
	{
		foreach(var objectr in particles)
		{
			objectr.EmittingObject = (GameObject) Instantiate(objectr.EmittingObject, 
                atPoint + objectr.OffSet, Quaternion.Euler(objectr.AtRotation));
		    // Placed in the world at atPoint plus OffSet and gathered under the shared root
		    // object.
		    objectr.EmittingObject.transform.parent = RootParent;
            objectr.SetNewParticle();
		}//end foreach
	}
	//Creation of World Based Particle Effects
	public static void CreateObjectInherited(IEnumerable<EmitterObjects> particles, Vector3 atPoint, bool dontSetPrefab)
	{
		// The flag is not read; instances are left unreferenced, the list keeps its prefabs, and
		// SetNewParticle is not called.
		foreach(var objectr in particles)
			Instantiate(objectr.EmittingObject, atPoint + objectr.OffSet, Quaternion.Euler(objectr.AtRotation));
	}

	//One Shot List
	public static void CreateObjectInherited(IEnumerable<OneShotObjects> particles, Transform inheritParent)
	{
		foreach(var objectr in particles)
		{
			// Same local placement as the EmitterObjects overload, for OneShotObjects.
			objectr.OneShotObject = (GameObject) Instantiate(objectr.OneShotObject, Vector3.zero, Quaternion.Euler(Vector3.zero));
			objectr.OneShotObject.transform.parent = inheritParent;
			objectr.OneShotObject.transform.localPosition = objectr.OffSet;
			objectr.OneShotObject.transform.localRotation = Quaternion.Euler(objectr.AtRotation);
            objectr.SetNewParticle();
		}//end foreach
	}
	//Creation of World Based Particle Effects
	public static void CreateObjectInherited(IEnumerable<OneShotObjects> particles, Vector3 atPoint)
	{
		foreach(var objectr in particles)
		{
			objectr.OneShotObject = (GameObject) Instantiate(objectr.OneShotObject, 
                atPoint + objectr.OffSet, Quaternion.Euler(objectr.AtRotation));
			objectr.OneShotObject.transform.parent = RootParent;
            objectr.SetNewParticle();
		}//end foreach
	}
	//Creation of World Based Particle Effects
	public static void CreateObjectInherited(IEnumerable<OneShotObjects> particles, Vector3 atPoint, bool dontSetPrefab)
	{
		// Instances are not stored, and the list still holds its prefabs.
		foreach(var objectr in particles)
			Instantiate(objectr.OneShotObject, atPoint + objectr.OffSet, Quaternion.Euler(objectr.AtRotation));
	}
	
	//Creation of Offset Based Particle Effects
	public static GameObject CreateObjectInherited(GameObject prefab, string newName, Transform inherintParent, Vector3 atPoint, Vector3 atScale, Quaternion atRotation)
	{
		// A null prefab returns null without instantiating; a null name keeps the instance's
		// default name.
		if(prefab == null)
			return null;
		
		var obj = Instantiate(prefab, atPoint, atRotation) as GameObject;
		
		if(newName != null)
			obj.name = newName;
		obj.transform.parent = inherintParent;
		// Scale is applied after parenting, so it is local to inherintParent.
		obj.transform.localScale = atScale;
			
		return obj;
	}

    public static GameObject CreateObjectInherited(GameObject prefab)
	{
	
		return (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity);
		
	}
	//Creation of World Based Particle Effects
	public static void CreateObjectInherited(ref GameObject[] particles, Transform inheritParent)
	{
		for(var index = 0; index < particles.Length; index++)
			particles[index] = CreateObjectInherited(particles[index], inheritParent);
	
	}
	//Creation of World Based Particle Effects
	public static GameObject CreateObjectInherited(GameObject prefab, Transform inheritParent)
	{
		var prefabInstantiaed = (GameObject) Instantiate(prefab, inheritParent.position, inheritParent.rotation);
		prefabInstantiaed.transform.parent = inheritParent;
		return prefabInstantiaed;
	}
	//Creation of World Based Particle Effects
	public static GameObject CreateObjectInherited(GameObject prefab, Transform inheritParent, Vector3 atWorldPoint)
	{
		var prefabInstantiaed = (GameObject) Instantiate(prefab, atWorldPoint, inheritParent.rotation);
		prefabInstantiaed.transform.parent = inheritParent;
		// Keeps the world position but takes the parent's rotation, with the local scale reset to
		// one.
		prefabInstantiaed.transform.localScale = Vector3.one;
		return prefabInstantiaed;
	}
	//Creation of World Based Particle Effects
	public static GameObject CreateObjectInherited(GameObject prefab, Transform inheritParent, Vector3 atLocalScale, Vector3 atLocalPoint)
	{
		// Local position and scale are set after parenting, so both are relative to inheritParent.
		var prefabInstantiaed = (GameObject) Instantiate(prefab, Vector3.zero, inheritParent.rotation);
		prefabInstantiaed.transform.parent = inheritParent;
		prefabInstantiaed.transform.localPosition = atLocalPoint;
		prefabInstantiaed.transform.localScale = atLocalScale;
	
		return prefabInstantiaed;
	}
	//Creation of World Based Particle Effects
	public static GameObject CreateObjectInherited(GameObject prefab, Transform inheritParent, Vector3 atLocalScale, Vector3 atLocalPoint ,Quaternion atWorldRotation)
	{
		var prefabInstantiaed = (GameObject) Instantiate(prefab, Vector3.zero, inheritParent.rotation);
		prefabInstantiaed.transform.parent = inheritParent;
		prefabInstantiaed.transform.localPosition = atLocalPoint;
		prefabInstantiaed.transform.localScale = atLocalScale;
		// Set last and in world space, replacing the parent rotation used at spawn.
		prefabInstantiaed.transform.rotation = atWorldRotation;
	
		return prefabInstantiaed;
	}
	
	
	//sets OneShot State (just a collection)
	public static void SetOneShotState(IEnumerable<OneShotObjects> particles, bool tostate)
	{
		// A null collection does nothing.
		if(particles == null) 
			return;
		
		if(tostate)
		{
			foreach(var oneShot in particles)
				oneShot.TurnOnParticle();
		}
		else
		{
			foreach(var oneShot in particles)
				oneShot.TurnOffParticle();
		}//end if
	}
	
	//Enabled Particles for 
	public static void EnableParticleOneShot(IEnumerable<OneShotObjects> particles, Vector3 atPoint)
	{
		foreach(var shot in particles)
		{
			// Moves each instance to the world point atPoint plus its OffSet before turning it on.
			shot.OneShotObject.transform.position = atPoint + shot.OffSet;
			shot.TurnOnParticle();
		}//end foreach
	}
	
	public static void ChangeEmittingState(IEnumerable<ParticleEmitter> particles, bool toState)
    {
        foreach (var particleEmitter in particles)
            particleEmitter.emit = toState;
    }
		
	//Aquire PE
	public static List<ParticleEmitter> AquireParticleEmitters(IEnumerable<OneShotObjects> particles)
    {
        // One entry per input, in order, and null where the object has no ParticleEmitter.
        return particles.Select(objects => objects.OneShotObject.GetComponent<ParticleEmitter>()).ToList();
    }
	
	public static ParticleEmitter[] AquireParticleEmitters(IEnumerable<GameObject> gameObjects)
	{
        return gameObjects.Select(objects => objects.GetComponent<ParticleEmitter>()).ToArray();
	}
}
