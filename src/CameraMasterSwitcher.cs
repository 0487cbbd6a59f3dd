/*
 * At Start, each listed current camera gets the button-in animation and is enabled. Then each
 * camera to disable gets the button-out animation and is turned off. Null entries in either list
 * are skipped.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraMasterSwitcher : MonoBehaviour {
    public List<Camera> CurrentCameras;    
    public List<Camera> DisableCameras;

    private void Awake() {
        MailBox.Instance.ChangeCameraToMain += FlipCameras;
    }

    private void FlipCameras(bool isFlipped) {
    }

    private void Start() {
        Debug.Log("Observe");
        foreach (var currentCamera in CurrentCameras) {
            if (currentCamera == null)
                continue;
            MailBox.Instance.InvokeButtonAnimationIn(currentCamera);
            currentCamera.enabled = true;
        }
        // Enabling runs before disabling, so a camera in both lists ends up off.
        foreach (var disableCamera in DisableCameras) {
            if (disableCamera == null)
                continue;
            MailBox.Instance.InvokeButtonAnimationOut(disableCamera);
            disableCamera.enabled = false;
        }
    }
}
