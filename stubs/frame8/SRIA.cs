// Stand-in for the ScrollRectItemsAdapter (SRIA) library's adapter base: one views holder per item, no recycling.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter
{
    public abstract class SRIA<TParams, TItemViewsHolder> : MonoBehaviour
        where TParams : BaseParams
        where TItemViewsHolder : BaseItemViewsHolder
    {
        [SerializeField] protected TParams _Params;
        readonly List<TItemViewsHolder> viewsHolders = new List<TItemViewsHolder>();

        public bool IsInitialized { get; private set; }

        protected virtual void Start()
        {
            Init();
        }

        public virtual void Init()
        {
            if (IsInitialized) return;
            // Unity never leaves a serialized params object null.
            if (_Params == null) _Params = Activator.CreateInstance<TParams>();
            if (_Params.scrollRect == null) _Params.scrollRect = GetComponent<ScrollRect>();
            if (_Params.content == null && _Params.scrollRect != null) _Params.content = _Params.scrollRect.transform as RectTransform;
            IsInitialized = true;
        }

        // Replaces every row: CreateViewsHolder for each index, its root under the content, then UpdateViewsHolder.
        public virtual void ResetItems(int itemsCount, bool contentPanEndEdgeStationary = false, bool keepVelocity = false)
        {
            if (!IsInitialized) Init();
            foreach (TItemViewsHolder old in viewsHolders)
                if (old.root != null) Destroy(old.root.gameObject);
            viewsHolders.Clear();
            for (int i = 0; i < itemsCount; i++)
            {
                TItemViewsHolder vh = CreateViewsHolder(i);
                vh.root.SetParent(_Params.content, false);
                viewsHolders.Add(vh);
                UpdateViewsHolder(vh);
            }
        }

        protected abstract TItemViewsHolder CreateViewsHolder(int itemIndex);
        protected abstract void UpdateViewsHolder(TItemViewsHolder newOrRecycled);
    }
}
