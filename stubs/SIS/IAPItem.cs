// Stand-in for Simple IAP System's IAPItem: one product slot of the shop, showing its product's title and price.
using UnityEngine;
using UnityEngine.UI;

namespace SIS
{
    public class IAPItem : MonoBehaviour
    {
        public string productId;
        public Text title;
        public Text price;

        public void Init(IAPObject obj)
        {
            productId = obj.id;
            title.text = obj.title;
            price.text = obj.realPrice;
        }

        // The slot's buy button calls this (wired in the prefab).
        public void Purchase()
        {
            IAPManager.PurchaseProduct(productId);
        }
    }
}
