/*
 * Sizes a grid of purchase items once, when the component starts. With auto-align on and both a
 * RectTransform and GridLayoutGroup present, it takes the first child's size along the stacking
 * axis and the container's size across it as the cell size. It then grows the container to fit
 * every child, spacing and padding, clamps the cell size to optional maximums and switches the
 * grid on last.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SIS
{
    public class IAPContainer : MonoBehaviour
    {
        /// <summary>
        /// Upper bound for the cell width; zero or less means no clamp is applied.
        /// </summary>
        public int maxCellSizeX = 0;
        public int maxCellSizeY = 0;
        public bool isAutoAlign = true;

        public IEnumerator Start()
        {
            // With auto-align off the coroutine only waits one frame and ends, leaving the grid's
            // enabled state as it was.
            if (!isAutoAlign)
                yield return new WaitForEndOfFrame();
            else
            {
                RectTransform rectTrans = GetComponent<RectTransform>();
                GridLayoutGroup grid    = GetComponent<GridLayoutGroup>();

                if (rectTrans != null && grid != null)
                {
                    // Children may still be added this frame, so wait once; if there are still
                    // none, stop without enabling the grid.
                    if (this.transform.childCount <= 0) 
                        yield return new WaitForEndOfFrame();

                    if (this.transform.childCount <= 0) 
                        yield break;
                
                    RectTransform child = this.transform.GetChild(0).GetComponent<RectTransform>();
                    switch (grid.startAxis)
                    {
                        case GridLayoutGroup.Axis.Vertical:
                            grid.cellSize = new Vector2(rectTrans.rect.width, child.rect.height);
                            // Height is n child heights plus (n-1) gaps plus top and bottom
                            // padding; e.g. 3 children of 100 with spacing 10 and padding 5+5 give
                            // 300+20+10 = 330.
                            rectTrans.sizeDelta = new Vector2(rectTrans.sizeDelta.x, (child.rect.height * this.transform.childCount) + ((this.transform.childCount - 1) * grid.spacing.y) + grid.padding.top + grid.padding.bottom);
                            break;

                        case GridLayoutGroup.Axis.Horizontal:
                            grid.cellSize = new Vector2(child.rect.width, rectTrans.rect.height);
                            rectTrans.sizeDelta = new Vector2((child.rect.width * this.transform.childCount) + ((this.transform.childCount - 1) * grid.spacing.x) + grid.padding.left + grid.padding.right, rectTrans.sizeDelta.y);
                            break;
                    }

                    // Auto resize grid if it exceeds max size
                    if (this.maxCellSizeX > 0)
                    {
                        if (grid.cellSize.x > this.maxCellSizeX)
                            grid.cellSize = new Vector2(this.maxCellSizeX, grid.cellSize.y);
                    }
                
                    if (this.maxCellSizeY > 0)
                    {
                        if (grid.cellSize.y > this.maxCellSizeY)
                            grid.cellSize = new Vector2(grid.cellSize.x, this.maxCellSizeY);
                    }
                
                    grid.enabled = true;
                }
            }
        }
    }
}
