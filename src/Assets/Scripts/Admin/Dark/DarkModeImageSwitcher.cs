/*
 * Swaps the sprite of a sibling Image between light and dark versions, subscribing on enable,
 * applying the current mode at once if the controller exists, and unsubscribing on disable.
 */
using UnityEngine;
using UnityEngine.UI;



public class DarkModeImageSwitcher : MonoBehaviour
{
    public Sprite lightModeImage;
    public Sprite darkModeImage;

    Image image;
    void ToggleDarkMode(bool darkMode)
    {
        // Objects without an Image ignore the event.
        if (image != null)
        {
            image.sprite = (darkMode) ? darkModeImage : lightModeImage;
        }
    }


    private void OnEnable()
    {
        image = GetComponent<Image>();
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
