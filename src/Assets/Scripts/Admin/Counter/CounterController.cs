/*
 * Shows a row of tick images and a "remaining" label for a limited budget of flips or moves. Init
 * picks the word and the tick prefab, then Reset builds one tick per allowed flip and redraws with
 * none used; later calls to RedrawFlips recolour the ticks and rewrite the label. Init must run
 * before Reset, because Reset instantiates the prefab that only Init loads. The stored visibility
 * makes each redraw keep the label shown or hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class CounterController : MonoBehaviour
{
    private Image tickPrefab;
    public Color onColor;
    public Color offColor;
    public Color textNormal;
    public Color textError;

    private List<Image> ticks = new List<Image>();
    public GameObject tickParent;
    public int maxFlips;
    public TMP_Text flipsRemainingText;

    public bool useFlipsNotMoves;

    string type;
    bool visible;

    public void Init(int numFlips, bool useFlips)
    {
        useFlipsNotMoves = useFlips;

        type = (useFlipsNotMoves) ? "Flips" : "Moves";
        maxFlips = numFlips;
        LoadTickPrefab();
        Reset();
    }

    private void LoadTickPrefab()
    {
        if (useFlipsNotMoves)
        {
            tickPrefab = Resources.Load<Image>("Tick");
        } else
        {
            tickPrefab = Resources.Load<Image>("Move Icon");
        }
    }
    public void RedrawFlips(int flipsUsed)
    {
        // The singular drops the trailing letter, so "Flips" becomes "Flip" when exactly one
        // remains.
        string s = ((maxFlips - flipsUsed) != 1) ? type : type.Substring(0, type.Length-1);
        for (int i = 0; i < ticks.Count; i++)
        {
            // Ticks whose index is below the remaining count are lit: with maxFlips 5 and 2 used,
            // ticks 0 to 2 are on and ticks 3 and 4 are off.
            ticks[i].color = (i < maxFlips - flipsUsed) ? onColor : offColor;
        }
        if (flipsUsed <= maxFlips)
        {
            flipsRemainingText.text = string.Format("{0} {1} Remaining", maxFlips - flipsUsed, s);
            flipsRemainingText.color = textNormal;
            flipsRemainingText.alpha = (visible) ? 1 : 0;
        } else
        {
            // Once more have been used than allowed, the count is replaced by an error message in
            // the error colour.
            flipsRemainingText.text = "No " + s + " Left";
            flipsRemainingText.color = textError;
            flipsRemainingText.alpha = (visible) ? 1 : 0;
        }
    }
    public void Reset()
    {
        foreach (Image tick in ticks)
        {
            // Old ticks are destroyed first so the rebuilt row has exactly maxFlips entries.
            Destroy(tick.gameObject);
        }
        ticks.Clear();
        for (int i = 0; i < maxFlips; i++)
        {
            ticks.Add(Instantiate(tickPrefab, tickParent.transform));
        }
        RedrawFlips(0);
    }

    public void SetVisibility(bool visible)
    {
        this.visible = visible;
        flipsRemainingText.alpha = (visible) ? 1: 0;
    }
}
