/*
 * Holds the row currently being dragged, cleared on Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragOrderContainer : MonoBehaviour
{
    public GameObject objectBeingDragged { get; set; }

	private void Awake()
	{
		objectBeingDragged = null;
	}
}
