// Stand-in for the ScrollRectItemsAdapter (SRIA) library's Util params: an item prefab and lazily created item models.
using System;
using System.Collections.Generic;
using frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter;
using UnityEngine;

namespace frame8.ScrollRectItemsAdapter.Util
{
    [Serializable]
    public class BaseParamsWithPrefab : BaseParams
    {
        public RectTransform itemPrefab;
    }

    [Serializable]
    public class BaseParamsWithPrefabAndLazyData<TData> : BaseParamsWithPrefab
    {
        public LazyList<TData> Data { get; set; }
    }

    // Item i is made by NewModelCreator(i) when first read, then kept.
    public class LazyList<T>
    {
        readonly Dictionary<int, T> created = new Dictionary<int, T>();

        public LazyList(Func<int, T> newModelCreator, int initialCount)
        {
            NewModelCreator = newModelCreator;
            Count = initialCount;
        }

        public Func<int, T> NewModelCreator { get; set; }
        public int Count { get; private set; }

        public T this[int index]
        {
            get
            {
                if (index < 0 || index >= Count) throw new ArgumentOutOfRangeException(nameof(index));
                if (!created.TryGetValue(index, out T model)) created[index] = model = NewModelCreator(index);
                return model;
            }
        }
    }
}
