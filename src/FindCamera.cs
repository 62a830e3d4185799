/*
 * Each frame, while the canvas on this object has no world camera, assigns Camera.main and moves
 * the canvas to the UI sorting layer; if there is no main camera, it simply tries again on the
 * next frame.
 */
using UnityEngine;

public class FindCamera : MonoBehaviour
{
    private Canvas selfCanvas;
    private void Awake()
    {
        selfCanvas = GetComponent<Canvas>();
    }
    void Update()
    {
        if (selfCanvas.worldCamera == null)
        {
            selfCanvas.worldCamera = Camera.main;
            selfCanvas.sortingLayerName = "UI";
        }
    }

}
