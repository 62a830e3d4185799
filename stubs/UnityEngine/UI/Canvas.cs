// Stand-in for Unity's Canvas (UnityEngine namespace, UIModule). Nothing is drawn.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        // Camera in Unity; typed Component until the Camera stand-in exists (callers assign Camera.main and test for null).
        public Camera worldCamera { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }
}
