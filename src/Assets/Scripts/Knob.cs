/*
 * A draggable handle on the scaled-ranking slide area, holding a rank, a freeze switch and a
 * linked object. Its owner must call Init before any unfrozen drag, since OnDrag uses the
 * controller; SetMinMaxRank narrows the allowed range from the default 0 to 1.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Knob : MonoBehaviour, IDragHandler
{
    public float rank;
    public bool freeze;
    public GameObject linkedObject;

    private ScaledRankingController controller;
    private float minRank = 0;
    private float maxRank = 1;

    public void Init(bool freeze, GameObject linkedObject, ScaledRankingController controller)
    {
        this.freeze = freeze;
        this.linkedObject = linkedObject;
        this.controller = controller;
    }

    public void SetMinMaxRank(float min, float max)
    {
        minRank = min;
        maxRank = max;
    }

    //Follow the pointer's height, held between the neighbouring knobs
    public void OnDrag(PointerEventData data)
    {
        if (freeze)
        {
            return;
        }
        float pointerRank = controller.GetScaledRank(new Vector3(transform.position.x, data.position.y, transform.position.z));
        // Clamping before converting back keeps the knob within its limits; a pointer at rank 0.9
        // with max 0.6 lands at 0.6.
        Vector3 location = controller.GetLocationFromRank(Mathf.Clamp(pointerRank, minRank, maxRank));
        transform.position = new Vector3(transform.position.x, location.y, transform.position.z);
    }
}
