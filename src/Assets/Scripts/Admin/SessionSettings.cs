/*
 * Serializable session setup: a list of questions, each wrapping settings that hold only its text,
 * plus a per-round response count and three switches.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SessionSettings
{
    public List<Question> questions = new List<Question>();
    public int responsesPerRound;
    public bool captureIP;
    public bool asnychronous;
    public bool requireUsername;
}

[Serializable]
public class Question
{
    public QuestionSettings settings;
}

[Serializable]
public class QuestionSettings
{
    public string text;
}
