/*
 * Lets a list row be dragged vertically while recording itself in the parent container as the
 * object being dragged. Start finds the parent ListController and container. Begin-drag registers
 * the row, each drag event moves it to the pointer's y, and end-drag clears the registration.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI.Extensions;
public class DragOrderObject : MonoBehaviour, IPointerEnterHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private ListController listController;
    private DragOrderContainer container;
    private GameObject overlayCopy;
    // Start is called before the first frame update
    void Start()
    {
        listController = GetComponentInParent<ListController>();
        container = GetComponentInParent<DragOrderContainer>();
        
        float height = GetComponent<RectTransform>().rect.height/2f;
    }
    public void OnBeginDrag(PointerEventData  eventData)
    {
        container.objectBeingDragged = gameObject;
    }
    public void OnDrag(PointerEventData data)
    {
        // Only y follows the pointer; x and z are kept, so the row slides within its column.
        transform.position = new Vector3(transform.position.x, data.position.y, transform.position.z);
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        if (container.objectBeingDragged != null)
        {
            // The registration is cleared only if this row still owns it, so ending one drag never
            // clears another row's.
            if (container.objectBeingDragged == this.gameObject)
            {
                container.objectBeingDragged = null;
            }

        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
    }
}
