// Stand-in for Simple IAP System's IAPItem: one product slot of the shop.
using UnityEngine;

namespace SIS
{
    public class IAPItem : MonoBehaviour
    {
        public string productId;

        public void Init(IAPObject obj)
        {
            productId = obj.id;
        }

        // The slot's buy button calls this (wired in the prefab).
        public void Purchase()
        {
            IAPManager.PurchaseProduct(productId);
        }
    }
}
