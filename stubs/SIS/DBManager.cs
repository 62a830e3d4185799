// Stand-in for Simple IAP System's DBManager: the ids bought through the store (kept in PlayerPrefs).
using System.Collections.Generic;
using UnityEngine;

namespace SIS
{
    public class DBManager
    {
        const string Key = "SIS_Purchased";

        // Consumables are used up at purchase, so only non-consumables and subscriptions are kept.
        public static List<string> GetAllPurchased(bool withUpgrades = false)
        {
            var ids = new List<string>();
            foreach (string id in PlayerPrefs.GetString(Key, "").Split('\n'))
                if (id.Length > 0) ids.Add(id);
            return ids;
        }

        internal static void SetPurchase(string id)
        {
            List<string> ids = GetAllPurchased();
            if (ids.Contains(id)) return;
            ids.Add(id);
            PlayerPrefs.SetString(Key, string.Join("\n", ids));
            PlayerPrefs.Save();
        }
    }
}
