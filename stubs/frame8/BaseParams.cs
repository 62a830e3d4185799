// Stand-in for the ScrollRectItemsAdapter (SRIA) library's BaseParams: the ScrollRect the adapter fills and its content.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter
{
    [Serializable]
    public class BaseParams
    {
        // When unset, the ScrollRect on the adapter's own object.
        public ScrollRect scrollRect;
        // Where the rows go. The UI stand-in's ScrollRect has no content member, so when unset the
        // rows go under the ScrollRect's own object.
        public RectTransform content;
    }
}
