/*
 * Rebuilds a reorderable list's contents: Init destroys the current elements, instantiates the
 * List Element prefab from Resources once per item, sets whether the list can be dragged, and
 * records the flips flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Extensions;

public class ListController : MonoBehaviour
{
    public bool useFlips;

    //Replaces the list's elements with one per item, in order
    public void Init(List<string> items, bool draggable, bool useFlips)
    {
        foreach (ListElement element in GetListElements())
        {
            // Destroy takes effect at the end of the frame, so until then GetListElements still
            // returns the old elements alongside the new ones.
            Destroy(element.gameObject);
        }
        ListElement elementPrefab = Resources.Load<ListElement>("List Element");
        foreach (string item in items)
        {
            Instantiate(elementPrefab, transform).text = item;
        }
        GetComponentInParent<ReorderableList>().IsDraggable = draggable;
        this.useFlips = useFlips;
    }

    //Elements in their order on screen
    public List<ListElement> GetListElements()
    {
        return new List<ListElement>(GetComponentsInChildren<ListElement>());
    }
}
