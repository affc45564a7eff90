/*
 * Holds one question's settings for an editor row and relays its delete and move buttons to the
 * nearest QuestionPlanner above it, with -1 for up and 1 for down.
 */
using UnityEngine;

public class QuestionEditorController : MonoBehaviour
{
    private QuestionSettings settings;

    public void Init(QuestionSettings qS)
    {
        // Only the text is copied into a new object, so edits never change the settings passed in;
        // SetText before Init throws because settings is still null.
        settings = new QuestionSettings();
        settings.text = qS.text;
    }

    //Question field end edit
    public void SetText(string text)
    {
        settings.text = text;
    }

    public QuestionSettings GetQuestionSettings()
    {
        return settings;
    }

    //Buttons
    public void DeleteQuestion()
    {
        GetComponentInParent<QuestionPlanner>().DeleteQuestion(this);
    }

    public void MoveUp()
    {
        GetComponentInParent<QuestionPlanner>().MoveQuestion(this, -1);
    }

    public void MoveDown()
    {
        GetComponentInParent<QuestionPlanner>().MoveQuestion(this, 1);
    }
}
