// Stand-in for the ScrollRectItemsAdapter (SRIA) library's BaseParams: the ScrollRect the adapter fills.
using System;
using UnityEngine.UI;

namespace frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter
{
    [Serializable]
    public class BaseParams
    {
        // When unset, the ScrollRect on the adapter's own object.
        public ScrollRect scrollRect;
    }
}
