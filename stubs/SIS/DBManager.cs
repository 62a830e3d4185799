// Stand-in for Simple IAP System's DBManager: the ids bought through the store, each with the time it
// lapses (kept in PlayerPrefs).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SIS
{
    public class DBManager
    {
        const string Key = "SIS_Purchased";

        // Consumables are used up at purchase, so only non-consumables and subscriptions are kept;
        // a subscription whose period has passed is no longer held.
        public static List<string> GetAllPurchased(bool withUpgrades = false)
        {
            var ids = new List<string>();
            foreach (var entry in Read())
                if (entry.Value > DateTime.UtcNow.Ticks) ids.Add(entry.Key);
            return ids;
        }

        internal static void SetPurchase(string id, DateTime lapses)
        {
            Dictionary<string, long> entries = Read();
            entries[id] = lapses.Ticks;
            var lines = new List<string>();
            foreach (var entry in entries) lines.Add(entry.Key + " " + entry.Value);
            PlayerPrefs.SetString(Key, string.Join("\n", lines));
            PlayerPrefs.Save();
        }

        static Dictionary<string, long> Read()
        {
            var entries = new Dictionary<string, long>();
            foreach (string line in PlayerPrefs.GetString(Key, "").Split('\n'))
            {
                string[] parts = line.Split(' ');
                if (parts.Length == 2) entries[parts[0]] = long.Parse(parts[1]);
            }
            return entries;
        }
    }
}
