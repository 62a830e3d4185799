// Stand-in for Simple IAP System's IAPManager: the store, whose billing answers unpaid unless a test sets SimulatePaid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SIS
{
    public class IAPManager : MonoBehaviour
    {
        // The store's answer to a purchase. Off by default and never set by the game or the host:
        // a test sets it to make purchases succeed (and clears it again).
        public static bool SimulatePaid;
        public const string BillingUnavailableMessage = "Billing is not available on this device.";
        const string RestoreId = "restore";

        public static bool isDebug;
        public static event Action<string> purchaseSucceededEvent;
        public static event Action<string> purchaseFailedEvent;

        // The product list; filled from the resource "IAP" (IAP.json) when the object has none.
        public List<IAPGroup> IAPs = new List<IAPGroup>();

        static IAPManager instance;

        void Awake()
        {
            if (instance != null && instance != this)
            {
                Destroy(gameObject);
                return;
            }
            instance = this;
            DontDestroyOnLoad(gameObject);
            if (IAPs == null || IAPs.Count == 0)
            {
                TextAsset products = Resources.Load<TextAsset>("IAP");
                if (products != null) JsonUtility.FromJsonOverwrite(products.text, this);
            }
        }

        public static IAPManager GetInstance() => instance;

        // "restore" restores transactions: it succeeds and the listener re-grants what DBManager holds.
        public static void PurchaseProduct(string productId)
        {
            if (productId == RestoreId)
            {
                purchaseSucceededEvent?.Invoke(RestoreId);
                return;
            }
            if (!SimulatePaid)
            {
                purchaseFailedEvent?.Invoke(BillingUnavailableMessage);
                return;
            }
            IAPObject product = instance != null ? instance.FindProduct(productId) : null;
            if (product == null)
            {
                purchaseFailedEvent?.Invoke("Product not found: " + productId);
                return;
            }
            if (product.type != IAPType.consumable)
                DBManager.SetPurchase(productId, product.type == IAPType.subscription ? DateTime.UtcNow.AddDays(product.days) : DateTime.MaxValue);
            purchaseSucceededEvent?.Invoke(productId);
        }

        IAPObject FindProduct(string productId)
        {
            foreach (IAPGroup group in IAPs)
                foreach (IAPObject obj in group.items)
                    if (obj.id == productId) return obj;
            return null;
        }
    }
}
