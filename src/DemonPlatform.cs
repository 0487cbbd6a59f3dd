/*
 * Binds inherited transform and renderer fields to the assigned platform.
 */
using UnityEngine;

public class DemonPlatform : TechPlatform 
{ 
	public GameObject platform;
	
	void Start()
	{		
		_transform = platform.transform;
		_renderer = platform.renderer;	
	}

}
