/*
 * Chooses which camera switcher starts enabled when the menu scene loads, based on two static
 * flags that outlive scene loads. With LoadLevelState false the main menu is used. With both flags
 * true the original main menu is used, and with only LoadLevelState true the level view is used.
 * Both flags are cleared afterwards, so a later load falls back to the main menu unless they are
 * set again.
 */
using UnityEngine;

public class MainMenuStateSwitcher : MonoBehaviour
{

    public CameraMasterSwitcher MainmenuState;
	public CameraMasterSwitcher LevelState;
    public CameraMasterSwitcher OriginalMainmenuState;
    [SerializeField]
    public static bool LoadLevelState = false;
    public static bool OrigMainMenuState = false;
	// Use this for initialization
	void Awake ()
	{
        if (!LoadLevelState)
        {
            MainmenuState.enabled = true;
            LevelState.enabled = false;
            OriginalMainmenuState.enabled = false;
        }
        else
        {
            // OrigMainMenuState has no effect unless LoadLevelState is also true.
            if (LoadLevelState && OrigMainMenuState)
            {
                OriginalMainmenuState.enabled = true;
                MainmenuState.enabled = false;
                LevelState.enabled = false;
            }
            else if (LoadLevelState)
            {
                OriginalMainmenuState.enabled = false;
                MainmenuState.enabled = false;
                LevelState.enabled = true;
            }
        }
        // The flags are reset here so each setting applies to one scene load only.
        LoadLevelState = false;
        OrigMainMenuState = false;
	}
	
}
