using System;
using System.Collections.Generic;

public static class MoveAlgorithm
{
    //Sum over the items of how many places each moved
    public static float Distance(List<string> shown, List<string> received)
    {
        float distance = 0;
        for (int i = 0; i < shown.Count; i++)
        {
            distance += Math.Abs(received.IndexOf(shown[i]) - i);
        }
        return distance;
    }

    //Fewest single-item moves: the items less the longest run kept in the same order
    public static int CalcItemsMoved(List<string> shown, List<string> received)
    {
        int[,] kept = new int[shown.Count + 1, received.Count + 1];
        for (int i = 1; i <= shown.Count; i++)
        {
            for (int j = 1; j <= received.Count; j++)
            {
                kept[i, j] = (shown[i - 1] == received[j - 1]) ? kept[i - 1, j - 1] + 1 : Math.Max(kept[i - 1, j], kept[i, j - 1]);
            }
        }
        return shown.Count - kept[shown.Count, received.Count];
    }
}
