/*
 * Serializable record of one ranking answer: the lists before and after, the moved items, the move
 * allowance and a convictions array.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class QuestionResponse
{
    public List<string> initialList;
    public List<string> finalList;
    public List<string> itemsMoved;
    public int totalMovesAllotted;
    public float[] convictions;
}

[Serializable]
public class ConfidenceResponse
{
}
