/*
 * Switches one canvas between rendering through a chosen camera and rendering as an overlay above
 * every camera.
 */
using UnityEngine;

public class CanvasRendererManager : MonoBehaviour {
    public Camera cam;
	public Canvas cv;

    public void ChangeToGameMode()
    {
        cv.renderMode = RenderMode.ScreenSpaceCamera;
        cv.worldCamera = cam;
    }

    public void ChangeToUIMode()
    {
        cv.renderMode = RenderMode.ScreenSpaceOverlay;
    }

}
