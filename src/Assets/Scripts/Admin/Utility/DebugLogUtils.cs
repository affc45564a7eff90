/*
 * Formats a list as zero-numbered lines for debug logs, with one overload per element type; each
 * result starts with a newline.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugLogUtils
{
    public static string ListToItemizedString(List<string> list)
    {
        string s = "\n";
        for(int i = 0; i < list.Count; i++)
        {
            // For ["a","b"] the result is "\n0) a\n1) b\n", and an empty list gives just "\n".
            s += string.Format("{0}) {1}\n", i, list[i]);
        }
        return s;
    }
    public static string ListToItemizedString(List<float> list)
    {
        string s = "\n";
        for (int i = 0; i < list.Count; i++)
        {
            s += string.Format("{0}) {1}\n", i, list[i]);
        }
        return s;
    }

    public static string ListToItemizedString(List<int> list)
    {
        string s = "\n";
        for (int i = 0; i < list.Count; i++)
        {
            s += string.Format("{0}) {1}\n", i, list[i]);
        }
        return s;
    }
}
