/*
 * Makes an object follow the pointer while it is dragged. Beginning a drag and each drag step move
 * it to the pointer's world position through the main camera, flattened to z = 0. Ending a drag
 * passes the object to onDrop, if one is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drag-drop object.
/// </summary>
public class DragDropObject: MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public System.Action<DragDropObject> onDrop = null;
	[SerializeField]
	private bool freeDragDrop = false;

    public void OnBeginDrag(PointerEventData eventData)
    {
		Vector3 worldPos = Camera.main.ScreenToWorldPoint(eventData.position);
        worldPos.z = 0;
        gameObject.transform.position = worldPos;
    }

    public void OnDrag(PointerEventData eventData)
    {
		Vector3 worldPos = Camera.main.ScreenToWorldPoint(eventData.position);
        worldPos.z = 0;
        gameObject.transform.position = worldPos;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
		if (onDrop != null)
		{
			onDrop(this);
		}
    }
}
