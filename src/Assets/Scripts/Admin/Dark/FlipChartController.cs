/*
 * Holds the dark-mode flag, keeps the last awakened instance statically, and tells every
 * subscriber of the static event when the flag flips.
 */
using System;
using UnityEngine;

public class FlipChartController : MonoBehaviour
{
    public static FlipChartController instance;
    public static event Action<bool> OnToggleDarkMode;

    public bool darkMode;

    void Awake()
    {
        instance = this;
    }

    //Dark mode button
    public void ToggleDarkMode()
    {
        darkMode = !darkMode;
        OnToggleDarkMode?.Invoke(darkMode);
    }
}
