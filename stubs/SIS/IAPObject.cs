// Stand-in for Simple IAP System's product data: IAPGroup, IAPObject and IAPType.
using System;
using System.Collections.Generic;

namespace SIS
{
    public enum IAPType { consumable, nonConsumable, subscription }

    [Serializable]
    public class IAPGroup
    {
        public string name;
        public string id;
        public List<IAPObject> items = new List<IAPObject>();
    }

    [Serializable]
    public class IAPObject
    {
        public string id;
        public IAPType type;
        public string title;
        public string description;
        public string realPrice;
        // A subscription's period: the store stops holding it as bought once it has passed.
        public int days;
    }
}
