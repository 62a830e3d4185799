// Stand-in for Simple IAP System's ShopManager, with the project's AddNewContainer and InitForGroup.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SIS
{
    [Serializable]
    public class ShopContainer
    {
        public string id;
        public GameObject prefab;
        // SIS types this as its IAPContainer, which the project ships itself (src/SIS/IAPContainer.cs).
        public MonoBehaviour parent;
    }

    public class ShopManager : MonoBehaviour
    {
        public static event Action<string> itemSelectedEvent;
        public static event Action<string> itemDeselectedEvent;

        public List<ShopContainer> containers = new List<ShopContainer>();
        // The window that shows store messages (a failed purchase) and its text.
        public GameObject errorWindow;
        public Text errorText;
        readonly Dictionary<string, IAPItem> items = new Dictionary<string, IAPItem>();

        static ShopManager instance;

        void Awake()
        {
            instance = this;
        }

        public static ShopManager GetInstance() => instance;

        public ShopContainer GetContainer(string id) => containers.Find(c => c.id == id);

        public void AddNewContainer(ShopContainer container)
        {
            containers.Add(container);
        }

        // One copy of the container's prefab per product of the group, under the container's parent.
        public void InitForGroup(IAPGroup group)
        {
            ShopContainer container = GetContainer(group.id);
            if (container == null || container.prefab == null)
            {
                Debug.LogWarning("ShopManager: no container for group " + group.name);
                return;
            }
            foreach (IAPObject obj in group.items)
            {
                GameObject go = Instantiate(container.prefab, container.parent.transform, false);
                go.name = obj.id;
                IAPItem item = go.GetComponent<IAPItem>();
                if (item == null) continue;
                item.Init(obj);
                items[obj.id] = item;
            }
        }

        public static void ShowMessage(string text)
        {
            Debug.Log("ShopManager message: " + text);
            if (instance == null || instance.errorWindow == null) return;
            instance.errorText.text = text;
            instance.errorWindow.SetActive(true);
        }
    }
}
