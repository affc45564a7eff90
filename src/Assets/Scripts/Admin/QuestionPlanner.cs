/*
 * Moderator-side editor for a session's questions and session options. Each question is an
 * instantiated "Question Editor" under questionContainer, and building SessionSettings reads the
 * editors back in hierarchy order before ModeratorController uploads them. Update polls every
 * frame for a spawned GameStateInterface that already holds questions, then Init fills the editors
 * and controls from its settings. Adding or removing a question forces the layout to rebuild over
 * the next three frames.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class QuestionPlanner : MonoBehaviour
{

    private SessionSettings sessionSettings;
    private GameObject questionDisplayWindow;
    public Transform questionContainer;
    public GameStateInterface gameState;
    public ModeratorController moderator;
    public DatabaseAccessor database;


    public VerticalLayoutGroup content;

    public QuestionSettings defaultSettings;


    [Header("Session Settings Objects")]
    public TMP_Text numResponseReadout;
    public Slider responseSlider;
    public Toggle captureIPToggle;
    public Toggle asynchronousToggle;
    public Toggle usernameToggle;


    void Start()
    {

    }
    /// <summary>
    /// Counts the frames still due a forced layout rebuild; add and remove set it to 3.
    /// </summary>
    int updateNextFrame = 0;
    // Update is called once per frame
    void Update()
    {
        if (gameState == null)
        {
            // Polling continues every frame while no usable game state has been found.
            TryFindGameState();
        }
        if(updateNextFrame > 0)
        {
            // The rebuild targets the parent's RectTransform so the surrounding layout resizes to
            // the changed question list.
            LayoutRebuilder.ForceRebuildLayoutImmediate(transform.parent as RectTransform);
            updateNextFrame--;
        }
    }
    public void AddQuestion(QuestionSettings qS)
    {
        Debug.Log("Adding Question");
        var questionEditor = Instantiate(Resources.Load<GameObject>("Question Editor"), questionContainer).GetComponent<QuestionEditorController>();

        questionEditor.Init(qS);
        updateNextFrame = 3;
    }
    public void DeleteQuestion(QuestionEditorController q)
    {
        Destroy(q.gameObject);
    }
    public void AddQuestion()
    {
        AddQuestion(defaultSettings);
    }
    public void MoveQuestion(QuestionEditorController q, int dir)
    {
        // The index is clamped at 0, so moving the first question up leaves it first.
        q.transform.SetSiblingIndex(Mathf.Max(0, q.transform.GetSiblingIndex() + dir));
    }
    public void UpdateResponsesReadout(float f)
    {
        // The cast truncates, so a slider value of 7.9 shows as 7.
        numResponseReadout.text = string.Format("{0}", (int) f);
    }
    public void RemoveQuestion()
    {
        Debug.Log("Destroying Question");
        // Removes the last editor in hierarchy order; with no editors, LINQ's Last throws
        // InvalidOperationException.
        Destroy(questionContainer.GetComponentsInChildren<QuestionEditorController>( ).Last().gameObject);
        updateNextFrame = 3;
    }
    public SessionSettings GetSessionSettings()
    {
        // The same settings object is reused, and its fields are overwritten on every call.
        if (sessionSettings == null)
        {
            sessionSettings = new SessionSettings();
        }
        sessionSettings.questions = GetQuestions();
        sessionSettings.responsesPerRound = (int) responseSlider.value;
        sessionSettings.captureIP  = captureIPToggle.isOn;
        sessionSettings.asnychronous = asynchronousToggle.isOn;
        sessionSettings.requireUsername = usernameToggle.isOn;

        return sessionSettings;
    }
    public List<Question> GetQuestions()
    {
        List<Question> questions = new List<Question>();
        
        // Question order follows hierarchy order, which MoveQuestion changes through sibling
        // indices.
        foreach(QuestionEditorController q in questionContainer.GetComponentsInChildren<QuestionEditorController>()){
            Question question = new Question();
            question.settings = q.GetQuestionSettings();
            questions.Add(question);
        }

        return questions;
    }
    public void Init(GameStateInterface gameState)
    {
        // Runs only while sessionSettings is null, so once this or GetSessionSettings has set it,
        // later calls do nothing. Here it becomes the game state's own object, so
        // GetSessionSettings later writes into that object.
        if (sessionSettings == null)
        {
            sessionSettings = gameState.sessionSettings;
            foreach (Question q in sessionSettings.questions)
            {
                Debug.Log("Making new question");
                AddQuestion(q.settings);
            }

            responseSlider.value = sessionSettings.responsesPerRound;
            UpdateResponsesReadout(sessionSettings.responsesPerRound);
            captureIPToggle.isOn = sessionSettings.captureIP;
            //asynch
            asynchronousToggle.isOn = sessionSettings.asnychronous;
            //require username
            usernameToggle.isOn = sessionSettings.requireUsername;

        }
    }
    public void TryFindGameState()
    {
        // Looks the object up by its instantiated clone name.
        GameObject go = GameObject.Find("GameStateInterface(Clone)");
        if(go != null)
        {
            // A game state with no questions yet is skipped, and polling tries again next frame.
            if(go.GetComponent<GameStateInterface>().sessionSettings.questions.Count > 0)
            {
                gameState = go.GetComponent<GameStateInterface>();
                Init(gameState);
                Debug.Log("Found Gamestate, init");

            }
        }
    }
    public void UploadQuestionSet()
    {
        Debug.Log("Uploading Question set...");
        moderator.UploadQuestionSet(GetSessionSettings());
    }
}
