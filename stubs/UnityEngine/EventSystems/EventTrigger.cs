// Stand-in for Unity UI's EventTrigger: pointer down/up/click entries wired in the prefab.
// Prefab JSON (the callback is a UnityEvent<BaseEventData>; see Events/UnityEvent.cs for the call shape):
//   {"type": "EventTrigger", "triggers": [
//       {"eventID": "PointerDown", "callback": {"calls": [{"target": {"$ref": "", "$component": "ShopShovelDialog"}, "method": "AddShovel"}]}},
//       {"eventID": "PointerUp", "callback": {"calls": [{"target": {"$ref": "", "$component": "ShopShovelDialog"}, "method": "ReleaseAddButton"}]}}]}
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType { PointerDown = 2, PointerUp = 3, PointerClick = 4 }

    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        List<Entry> m_Delegates = new List<Entry>();

        public List<Entry> triggers { get => m_Delegates ??= new List<Entry>(); set => m_Delegates = value; }

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (var e in triggers.ToArray())
                if (e != null && e.eventID == id) e.callback?.Invoke(eventData);
        }

        public virtual void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
        public virtual void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);
        public virtual void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);
    }
}
