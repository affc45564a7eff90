/*
 * Recolours whichever Image, TMP_Text or TextMeshProUGUI sits on the same object when the
 * dark-mode event fires. Components are fetched and the handler subscribed on enable, and the
 * current mode is applied at once when the controller instance exists; disabling unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;



public class DarkModeColorSwitcher : MonoBehaviour
{
    public Color lightModeColor;
    public Color darkModeColor;

    Image image;
    TMP_Text text;
    TextMeshProUGUI textUI;
    /// <summary>
    /// Each component is optional, and a missing one is skipped, so one object can carry any mix of
    /// them.
    /// </summary>
    void ToggleDarkMode(bool darkMode)
    {
        if(image != null)
        {
            image.color = (darkMode) ? darkModeColor : lightModeColor;
        }
        if(text != null)
        {
            text.color = (darkMode) ? darkModeColor : lightModeColor;
        }
        if (textUI != null)
        {
            textUI.color = (darkMode) ? darkModeColor : lightModeColor;
        }
    }


    private void OnEnable()
    {
        image = GetComponent<Image>();
        text = GetComponent<TMP_Text>();
        textUI = GetComponent<TextMeshProUGUI>();
        FlipChartController.OnToggleDarkMode += ToggleDarkMode;
        //Immediately Switch based on Darkmode
        if(FlipChartController.instance != null)
        {
            ToggleDarkMode(FlipChartController.instance.darkMode);
        }
    }
    private void OnDisable()
    {
        FlipChartController.OnToggleDarkMode -= ToggleDarkMode;
    }
}
