// Stand-in for the ScrollRectItemsAdapter (SRIA) library's BaseItemViewsHolder: one row's instantiated views.
using UnityEngine;

namespace frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter
{
    public class BaseItemViewsHolder
    {
        public RectTransform root;
        public int ItemIndex { get; set; }

        // A copy of the prefab becomes the root; the adapter puts it under the content.
        public virtual void Init(RectTransform rootPrefab, int itemIndex, bool activateRootGameObject = true, bool callCollectViews = true)
        {
            root = UnityEngine.Object.Instantiate(rootPrefab);
            if (activateRootGameObject) root.gameObject.SetActive(true);
            ItemIndex = itemIndex;
            if (callCollectViews) CollectViews();
        }

        public virtual void CollectViews() { }
    }
}
