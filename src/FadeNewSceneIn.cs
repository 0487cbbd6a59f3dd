/*
 * Runs a fade-to-loading-screen scene change and persists across the load so that it can fade the
 * screen back out afterwards. Start makes the screen transparent, hides it and marks the object
 * DontDestroyOnLoad. A trigger entry starts a chain of Invoke calls: one second later LoadScreen
 * fades the screen in. FadeInTime plus 1.8 seconds after that, the scenes load, and 0.4 seconds
 * later the screen fades out.
 */
using UnityEngine;

public class FadeNewSceneIn : MonoBehaviour
{
    public MeshRenderer LoadingScreen;
    public string LoadNewLevelName;

    public float FadeInTime;
    public float LoadingScreenTime;
    public float FadeOutTime;

    public bool lastInArray;
    private string CurrentLevelName;
    private string emptyscene = "emptyscene";
    private float EnterDelay;
    private float ExitDelay;

    public bool loadingLevel;

    void Start()
    {
        iTween.ColorTo(LoadingScreen.gameObject, new Color(1, 1, 1, 0), 0);
        LoadingScreen.gameObject.active = false;

        DontDestroyOnLoad(this.gameObject);
    }

    void InitialiseLoadingSequence(GameObject request)
    {
        // loadingLevel is set here and not cleared anywhere in this class, so only the first
        // request starts a sequence.
        if (loadingLevel)
            return;

        loadingLevel = true;
        Invoke("LoadScreen", 1f);
    }

    void LoadScreen()
    {
        LoadingScreen.gameObject.active = true;
        iTween.ColorTo(LoadingScreen.gameObject, new Color(1, 1, 1, 1), FadeInTime);
        Invoke("LoadingNewSceneIn", FadeInTime + 1.8f);
    }

    void LoadingNewSceneIn()
    {
        // Time.timeScale is reset to 1 before loading, since the following Invoke counts scaled
        // time.
        Time.timeScale = 1;
        // The empty scene replaces everything not marked DontDestroyOnLoad, and the target level
        // is then added on top of it.
        Application.LoadLevel(emptyscene);
        Application.LoadLevelAdditive(LoadNewLevelName);
        Invoke("FadeScreenOut", 0.4f);
    }

    void FadeScreenOut()
    {
        iTween.ColorTo(LoadingScreen.gameObject, new Color(1, 1, 1, 0), FadeOutTime);
    }

    void OnTriggerEnter()
    {
        if (loadingLevel)
            return;

        loadingLevel = true;
        Invoke("LoadScreen", 1f);
    }
}
