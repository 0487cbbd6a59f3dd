/*
 * Resizes the cameras under this object to suit a screen aspect ratio. Each inspector-filled Menu
 * lists, for one ratio, which cameras to change and the size to give each of them. A caller either
 * passes an AspectRatioMode or lets the parameterless overload classify the main game view size.
 * Either way, the chosen Menu's entries are fed one at a time to SetCameraSizes, which finds child
 * cameras by name. Every call also appends a ratio tag such as "(16:9)" to the object's name, so
 * repeated calls stack tags.
 */
using UnityEngine;

public class PlatformCameraSettings : MonoBehaviour
{
	
	
	public Menu Aspect16to10;	
	public Menu Aspect16to9;	
	public Menu Aspect4to3_ORIGINAL;
	public Menu Aspect3to2;
	public Menu Aspect5to4;
	
	
	/// <summary>
	/// Child cameras are cached in Awake, and SetCameraSizes refills this cache while it is still
	/// null, so a call that arrives before Awake still finds the cameras.
	/// </summary>
	private Camera[] cameras;
	
	[System.Serializable]
	public class Menu
	{
		[SerializeField]
		public CameraSize[] aspectRatioCameras;
		public Vector3 position;
	}
	
	[System.Serializable]
	public class CameraSize
	{
		[SerializeField]
		public Camera camera;
		[SerializeField]
		public float size = 100;
	}
	
	void Awake()
	{
	    cameras = gameObject.GetComponentsInChildren<Camera>();
	}
	
	public void SetCameraSettings(AspectRatioMode aspectRatioMode)
	{
		// A value with no case below leaves both the cameras and the object name unchanged.
		switch(aspectRatioMode)
		{
		case AspectRatioMode._16to10:
			foreach(CameraSize camSetting in Aspect16to10.aspectRatioCameras)
			{
				SetCameraSizes(camSetting);
			}
			
			gameObject.name += "(16:10)";
			break;
		
		case AspectRatioMode._16to9:
			foreach(CameraSize camSetting in Aspect16to9.aspectRatioCameras)
			{
				SetCameraSizes(camSetting);
			}
			gameObject.name += "(16:9)";
			break;
		
		case AspectRatioMode._3to2:
			foreach(CameraSize camSetting in Aspect3to2.aspectRatioCameras)
			{
				SetCameraSizes(camSetting);
			}
			gameObject.name += "(3:2)";
			break;
		
		case AspectRatioMode._4to3:
			foreach(CameraSize camSetting in Aspect4to3_ORIGINAL.aspectRatioCameras)
			{
				SetCameraSizes(camSetting);
			}
			gameObject.name += "(4:3)";
			break;
		
		case AspectRatioMode._5to4:
			foreach(CameraSize camSetting in Aspect5to4.aspectRatioCameras)
			{
				SetCameraSizes(camSetting);
			}
			gameObject.name += "(5:4)";
			break;
		
		}
	}
	
	public void SetCameraSettings()
	{
		AspectRatioMode aspectRatioMode;
		
		// Width divided by height, for example 1920x1080 gives 1.78 (16:9), 1280x800 gives 1.6
		// (16:10), 960x640 gives 1.5 (3:2), 1024x768 gives 1.33 (4:3) and 1280x1024 gives 1.25
		// (5:4).
		float aspectRatio = (BaseClasses.GetMainGameViewSize().x)/(BaseClasses.GetMainGameViewSize().y);
		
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
		
		Debug.Log("Updated Aspect Ratio: "+BaseClasses.GetMainGameViewSize().x+" "+BaseClasses.GetMainGameViewSize().y+" "+aspectRatio);
		
		switch(aspectRatioMode)
		{
		case AspectRatioMode._16to10:
			foreach(CameraSize camSetting in Aspect16to10.aspectRatioCameras)
			{
				SetCameraSizes(camSetting);
			}
			
			gameObject.name += "(16:10)";
			break;
		
		case AspectRatioMode._16to9:
			foreach(CameraSize camSetting in Aspect16to9.aspectRatioCameras)
			{
				SetCameraSizes(camSetting);
			}
			gameObject.name += "(16:9)";
			break;
		
		case AspectRatioMode._3to2:
			foreach(CameraSize camSetting in Aspect3to2.aspectRatioCameras)
			{
				SetCameraSizes(camSetting);
			}
			gameObject.name += "(3:2)";
			break;
		
		case AspectRatioMode._4to3:
			foreach(CameraSize camSetting in Aspect4to3_ORIGINAL.aspectRatioCameras)
			{
				SetCameraSizes(camSetting);
			}
			gameObject.name += "(4:3)";
			break;
		
		case AspectRatioMode._5to4:
			foreach(CameraSize camSetting in Aspect5to4.aspectRatioCameras)
			{
				SetCameraSizes(camSetting);
			}
			gameObject.name += "(5:4)";
			break;
		
		}
	}
	
	void SetCameraSizes(CameraSize camSettings)
	{
		if(cameras == null)
		{
			cameras = gameObject.GetComponentsInChildren<Camera>();
		}
		
		foreach(Camera camera in cameras)
		{
			// Matching is by name rather than by reference, so every child camera that shares the
			// configured camera's name receives the size.
			if(camSettings.camera.name == camera.name)
			{
				if(camera.isOrthoGraphic)
				{
					camera.orthographicSize = camSettings.size;
				}
				else
				{
					camera.fieldOfView = camSettings.size;
				}
			}
		}
	}
}
