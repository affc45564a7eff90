/*
 * Lets a user place each item of a fixed list on a vertical scale by dragging knobs beside the
 * rows. Init fills the child ListController with the answers, turns off reordering, and creates
 * one knob per row, spaced evenly from top (rank 0) to bottom (rank 1). Each frame every knob's
 * rank is read back from its position, and its neighbours bound its range so ranks stay ordered
 * and at least minRankingDifference apart. GetAnswers returns those ranks in row order. OnEnable
 * loads the knob prefab that Init needs.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScaledRankingController : MonoBehaviour
{
    public float minRankingDifference;
    public RectTransform slideArea;
    public Transform sliderParent;

    public int numItems;
    private ListController listController;
    private GameObject knobPrefab;

    List<GameObject> sliders = new List<GameObject>();


    private void OnEnable()
    {
        listController = GetComponentInChildren<ListController>();
        knobPrefab = (GameObject) Resources.Load("Confidence Slider");
    }
    public void Init(List<string> answerStrings)
    {
        numItems = answerStrings.Count;
        listController.Init(answerStrings, false, false);
        GetComponentInChildren<UnityEngine.UI.Extensions.ReorderableList>().IsDraggable = false;
        CreateSliders();
    }
    private void CreateSliders()
    {
        List<ListElement> itemsInList = listController.GetListElements();
        for(int i = 0; i < itemsInList.Count; i++)
        {
            //Freeze knob if it is top/bottom or on alternating spaces (except 2nd to last item)
            bool freezeKnob = (i == itemsInList.Count - 1 || i == 0 || ((i % 2 == 0) && (i != itemsInList.Count - 2)));
            // The starting rank is i/(n-1), so 5 items start at 0, .25, .5, .75 and 1; a single
            // item gives 0/0, which is NaN in float.
            sliders.Add(CreateSlider(freezeKnob,itemsInList[i].gameObject, ((float)i / (itemsInList.Count - 1))));
        }
        
    }
    private GameObject CreateSlider(bool freeze, GameObject linkedObject, float fracRank)
    {
        GameObject newKnob = Instantiate(knobPrefab, sliderParent);
        Knob knobComponent = newKnob.GetComponent<Knob>();
        knobComponent.Init(freeze, linkedObject, this);
        
        //place at current location
        Vector3 posToPlace = GetLocationFromRank(fracRank);
        // The knob takes the slide area's x and only its y from the rank; the two-argument
        // constructor sets z to 0.
        knobComponent.transform.position = new Vector3(slideArea.position.x, posToPlace.y);

        return newKnob;
    }
    public Vector3 GetLocationFromRank(float rank)
    {
        // Rank 0 maps to the top edge and 1 to the bottom: for a rect spanning -100 to 100, rank
        // .25 gives local y .75*200-100 = 50.
        return slideArea.TransformPoint(0, ((1 - rank) * (slideArea.rect.yMax - slideArea.rect.yMin)) + slideArea.rect.yMin, 0);
    }
    public float GetScaledRank(GameObject g)
    {
        return GetScaledRank(g.transform.position);
    }
    public float GetScaledRank(Vector3 location)
    {
        Vector3 localPosOnSlider = slideArea.InverseTransformPoint(location);
        // The inverse of GetLocationFromRank: local y 50 in that rect gives 1-150/200 = .25. The
        // result is not clamped, so positions outside the area give values below 0 or above 1.
        return 1 - (localPosOnSlider.y - slideArea.rect.yMin) / (slideArea.rect.yMax - slideArea.rect.yMin );
    }
    public List<float> GetAnswers()
    {
        List<float> answer = new List<float>();
        foreach(GameObject g in sliders)
        {
            answer.Add(GetScaledRank(g));
        }
        Debug.Log("Creatd Scaled Rankings: " + DebugLogUtils.ListToItemizedString(answer));
        return answer;
    }
    public void Reset()
    {
        foreach(GameObject g in sliders)
        {
            // Only the knobs are destroyed; the list rows are left as they are.
            Destroy(g);
        }
        sliders.Clear();
    }
    // Update is called once per frame
    void Update()
    {
        UpdateMinMaxValues();
    }
    void UpdateMinMaxValues()
    {
        foreach(GameObject g in sliders)
        {
            // All ranks are refreshed first so each knob's bounds use this frame's neighbour
            // ranks.
            g.GetComponent<Knob>().rank = GetScaledRank(g);
        }

        for(int i = 0; i < sliders.Count; i++)
        {
            Knob knob = sliders[i].GetComponent<Knob>();
            // The first knob's floor is 0 and the last knob's ceiling is 1. For example,
            // neighbours at .2 and .6 with a gap of .05 give a range of .25 to .55.
            float minRank = (i > 0) ? sliders[i-1].GetComponent<Knob>().rank + minRankingDifference : 0;
            float maxRank = (i < (sliders.Count - 1)) ? sliders[i+1].GetComponent<Knob>().rank - minRankingDifference : 1;
            knob.SetMinMaxRank(minRank, maxRank);
        }
    }
}
