/*
 * Sets up a scene once from Awake. It creates the GameCenterController and SpeedBlazersSettings
 * instances, instantiates the always-spawned prefabs, and classifies Screen.width over
 * Screen.height into an AspectRatioMode. It then picks a tablet or phone GUI prefab by physical
 * screen diagonal and passes the mode to that prefab's PlatformCameraSettings. The mode is stored
 * in SpeedBlazersSettings.aspectRatioMode, and the component then removes itself.
 */
using UnityEngine;
using System;

public class PlatformSpecificCreator : MonoBehaviour
{	
	
	public Cleaner SpawnOnSameAspectRatio;
	public GameObject masterGuiTablet;
	public GameObject masterGuiPhone;
	public Cleaner AlwaysSpawnThese;
	public GameObject[] AlwaysSpawn;
	
	public bool SpawnAspectSpecificObjects=true;
	
	public bool SpawnAlwaysObjects=true;
	
	
	void Awake()
	{
		CreateObjects();
	}
	
	public void CreateObjects()
	{
		// The mode stays 4:3 when aspect-specific spawning is switched off.
		AspectRatioMode aspectRatioMode = AspectRatioMode._4to3;
		
		GameCenterController.GenerateInstance();
		SpeedBlazersSettings.GenerateInstance();
		
		if(SpawnAlwaysObjects)
		{		
			
			foreach(GameObject go in AlwaysSpawn)
			{
				Instantiate(go);
			}
		}
		
		if(SpawnAspectSpecificObjects)
		{
			// Thresholds match PlatformCameraSettings, so 1920x1080 at 1.78 becomes 16:9.
			float aspectRatio = (float)Screen.width/(float)Screen.height;
			
			if(aspectRatio >=1.65f && aspectRatio < 1.8f)	//16:9
			{
				aspectRatioMode = AspectRatioMode._16to9;
			}
			else if(aspectRatio >= 1.55f && aspectRatio < 1.65f)	//16:10
			{
				aspectRatioMode = AspectRatioMode._16to10;
			}
			else if(aspectRatio > 1.45f && aspectRatio < 1.55f)		//3:2
			{
				aspectRatioMode = AspectRatioMode._3to2;
			}
			else if(aspectRatio <= 1.45f && aspectRatio > 1.3f)	//4:3 orginal
			{
				aspectRatioMode = AspectRatioMode._4to3;
			}
			else if(aspectRatio <=1.3f && aspectRatio > 1.2f)	//5:4
			{
				aspectRatioMode = AspectRatioMode._5to4;
			}
			else
			{
				aspectRatioMode = AspectRatioMode._4to3;
			}
			
			Debug.Log("Aspect Ratio:"+Screen.width+" "+Screen.height+"  "+aspectRatio);
			
			SpawnAspect(aspectRatioMode);
		}
		SpeedBlazersSettings.aspectRatioMode = aspectRatioMode;
		
		// Removes only this component, leaving its GameObject and everything spawned above in
		// place.
		DestroyImmediate(this);
	}
	
	
	public void SpawnAspect(AspectRatioMode aspectRatioMode)
	{
		bool IsTablet=false;
		
		float _width = DisplayMetricsAndroid.WidthPixels;
		float _height = DisplayMetricsAndroid.HeightPixels;
		
		// Pixels divided by dots per inch give physical inches; for example, 1280x800 at 213 DPI
		// is about 6.0 by 3.8 inches, a diagonal of roughly 7.1 inches, so the device counts as a
		// tablet.
		float screenWidth = _width/DisplayMetricsAndroid.XDPI;
		float screenHeight = _height/DisplayMetricsAndroid.YDPI;
		
		double screenInches = Math.Sqrt(Math.Pow(screenWidth,2) + Math.Pow(screenHeight,2));
		
		if(screenInches>=6){
			IsTablet=true;
		}
		
		
		// Both prefabs must be assigned; otherwise no GUI is created and only an error is logged.
		if(masterGuiTablet!=null && masterGuiPhone!=null)
		{
			GameObject guiCameras;
			if(IsTablet)
			{
				guiCameras =Instantiate(masterGuiTablet) as GameObject;
			}
			else{
				guiCameras =Instantiate(masterGuiPhone) as GameObject;
			}
			
			guiCameras.GetComponent<PlatformCameraSettings>().SetCameraSettings(aspectRatioMode);
		}
		else
		{
			Debug.Log("ERR: Master Gui Prefab was not referenced!");
		}

	}
}
