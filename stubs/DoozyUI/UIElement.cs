// Stand-in for DoozyUI (v2)'s UIElement and UIButton. No animation: Show activates the object and raises
// the in-animation start and finish events at once; Hide raises the out events and deactivates it.
using UnityEngine;
using UnityEngine.Events;

namespace DoozyUI
{
    public class UIElement : MonoBehaviour
    {
        public UnityEvent OnInAnimationsStart = new UnityEvent();
        public UnityEvent OnInAnimationsFinish = new UnityEvent();
        public UnityEvent OnOutAnimationsStart = new UnityEvent();
        public UnityEvent OnOutAnimationsFinish = new UnityEvent();

        public void Show(bool instantAction)
        {
            gameObject.SetActive(true);
            OnInAnimationsStart.Invoke();
            OnInAnimationsFinish.Invoke();
        }

        public void Hide(bool instantAction)
        {
            OnOutAnimationsStart.Invoke();
            OnOutAnimationsFinish.Invoke();
            gameObject.SetActive(false);
        }
    }

    public class UIButton : MonoBehaviour { }
}
