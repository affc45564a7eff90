/*
 * Networked component that connects to Firebase Realtime Database, fetches the session's question
 * set over HTTP, and writes user records, question sets and session backups. Init reads env from
 * NetworkSettings, starts the Firebase dependency check, and requests the question set. The HTTP
 * result is parsed into qSet and its first question made current; on the server a PageQueue built
 * from it goes to GameStateInterface. Update pushes the user record once per check-in interval
 * after hasLoggedUsername is set. The writes use reference, which stays null until the dependency
 * check succeeds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using Firebase.Database;
using Mirror;
using Firebase;
using UnityEngine.Networking;
using UnityEngine;

public class DatabaseAccessor : NetworkBehaviour
{
    
    //Firebase Variables

    FirebaseApp app;
    DatabaseReference reference;
    public User user;
    public bool hasLoggedUsername;
    public bool ready = false;
    public string env;

    /// <summary>
    /// The check-in interval defaults to one second.
    /// </summary>
    FixedTimeCheckIn fixedCheckIn = new FixedTimeCheckIn();

    //Variables for moderator

    public List<string> items;

    public List<Question> questions;
    int questionID = 0;
    public Question currentQuestion;
    public SessionSettings qSet = new SessionSettings();
    /// <summary>
    /// The base location of the question set; GetQuestionSet appends "/" + env + ".json".
    /// </summary>
    public string questionSetURL = "https://session-db.example/questionSet";

    [SerializeField]
    private bool isModerator;

    #region LOAD AND INIT

    public void Init()
    {
        XRoomServiceHostKey = "YOUR_ROOM_SERVICE_HOST_KEY";
        API_URL = "https://service.example/api/v1_r1";
        Debug.Log("Starting Database");
        // env picks the question-set file, the Firebase questionSet child and the context ID.
        env = NetworkSettings.instance.env;

        ConnectToFirebase();
        // Keeps this component alive across scene loads.
        DontDestroyOnLoad(this);
    }

    #endregion

    // Update is called once per frame
    void Update()
    {
        //Wait until next refresh to check-in to firebase. 
        if(fixedCheckIn.ShouldCheckIn() && hasLoggedUsername)
        {
            UpdateUserInFirebase();
            fixedCheckIn.Reset();
        }
    }

    #region Firebase Connection
    void ConnectToFirebase()
    {
        // The continuation runs whenever the check completes, independent of the question-set
        // request below, which starts at once without waiting for it.
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
            var dependencyStatus = task.Result;
            if (dependencyStatus == Firebase.DependencyStatus.Available)
            {
                // Create and hold a reference to your FirebaseApp,
                // where app is a Firebase.FirebaseApp property of your application class.
                app = Firebase.FirebaseApp.DefaultInstance;
                reference = FirebaseDatabase.DefaultInstance.RootReference;

                // Set a flag here to indicate whether Firebase is ready to use by your app.
                ready = true;

                Debug.Log("Firebase initialized successfully.");

            }
            else
            {
                Debug.LogError(System.String.Format(
                  "Could not resolve all Firebase dependencies: {0}", dependencyStatus));
                // Firebase Unity SDK is not safe to use here.
            }
        });

        try
        {
            // Request failures are logged inside GetRequest rather than thrown here.
            GetQuestionSet();
        }
        catch (System.Exception e)
        {
            Debug.LogError(e + ", Error Getting Questions");
        }
    }
    public async void UpdateUserInFirebase()
    {
        //create json
        var json = JsonUtility.ToJson(user);

        // Replaces the whole node users/<username> with the public fields JsonUtility serializes.
        await reference.Child("users").Child(user.username).SetRawJsonValueAsync(json);
    }
    
    public async void UploadQuestionSet(SessionSettings questionSet)
    {
        string json = JsonUtility.ToJson(questionSet);
        Debug.Log("Adding question object data: " + json);
        // Stored under questionSet/<env>, overwriting any earlier set for that environment.
        await reference.Child("questionSet").Child(env).SetRawJsonValueAsync(json);
        Debug.Log("Pushed");
        Debug.Log("Finsihed Upload Question Set");
    }

    public int GetContextID()
    {
        // "PROD" gives 2 and any other env gives 1.
        return (env == "PROD") ? 2 : 1;
    }

    #endregion
    public async void UploadGameState(List<QuestionResponse> qResponses, List<ConfidenceResponse> confResponses, List<AggregationLogEntry> aggregationLog, string sessionID)
    {
        // The call is not awaited, so this returns as soon as the first write starts.
        UploadGameStateOld(qResponses, confResponses, aggregationLog, sessionID);

    }
    public async void UploadGameStateOld(List<QuestionResponse> qResponses, List<ConfidenceResponse> confResponses, List<AggregationLogEntry> aggregationLog, string sessionID)
    {
        Debug.Log("Adding Game State Backup: " + sessionID);
        // The Session node stores qSet, the set loaded from the server, via JsonUtility. The three
        // list nodes use Newtonsoft because JsonUtility cannot serialize a top-level list. The
        // writes run in order, so an exception stops the later ones.
        await reference.Child("Sessions").Child(sessionID).Child("Session").SetRawJsonValueAsync(JsonUtility.ToJson(qSet));
        await reference.Child("Sessions").Child(sessionID).Child("QuestionResponses").SetRawJsonValueAsync(JsonConvert.SerializeObject(qResponses));
        await reference.Child("Sessions").Child(sessionID).Child("ConfidenceResponses").SetRawJsonValueAsync(JsonConvert.SerializeObject(confResponses));
        await reference.Child("Sessions").Child(sessionID).Child("AggregationLog").SetRawJsonValueAsync(JsonConvert.SerializeObject(aggregationLog));
        Debug.Log("GameState Save Success!");
    }
    /// <summary>
    /// Sends the JSON as a UTF-8 body with PUT and logs the reply. Only network errors take the
    /// error branch; HTTP error replies are logged as received text.
    /// </summary>
    IEnumerator PutRequest(string uri, string json)
    {
        Debug.Log("Uploading to URL: " + uri + ", " + json);
        var uwr = new UnityWebRequest(uri, "PUT");

        byte[] jsonToSend = new UTF8Encoding().GetBytes(json);
        uwr.uploadHandler = new UploadHandlerRaw(jsonToSend);
        uwr.downloadHandler = new DownloadHandlerBuffer();
        uwr.SetRequestHeader("Content-Type", "application/json");

        yield return uwr.SendWebRequest();

        if (uwr.isNetworkError)
        {
            Debug.Log("Error While Sending: " + uwr.error);
        }
        else
        {
            Debug.Log("Received: " + uwr.downloadHandler.text);

        }

    }

    #region Questions

    /// <summary>
    /// The callback runs only on success; every failure is logged with the last URL segment as its
    /// label, and the using block disposes the request afterwards.
    /// </summary>
    IEnumerator GetRequest(string uri, Action<string> callback)
    {

        Debug.Log("Making Get Request " + uri);
        using (UnityWebRequest uwr = new UnityWebRequest(uri, "GET"))
        {
            uwr.downloadHandler = new DownloadHandlerBuffer();
            yield return uwr.SendWebRequest();

            // The last path segment labels the log lines, so a question-set request is labelled
            // "<env>.json".
            string[] pages = uri.Split('/');
            int page = pages.Length - 1;

            switch (uwr.result)
            {
                case UnityWebRequest.Result.ConnectionError:
                case UnityWebRequest.Result.DataProcessingError:
                    Debug.LogError(pages[page] + ": Error: " + uwr.error);
                    break;
                case UnityWebRequest.Result.ProtocolError:
                    Debug.LogError(pages[page] + ": HTTP Error: " + uwr.error);
                    break;
                case UnityWebRequest.Result.Success:
                    Debug.Log(pages[page] + ":\nReceived: " + uwr.downloadHandler.text);
                    callback(uwr.downloadHandler.text);
                    break;
            }
            Debug.Log("FINISHED");
        }
    }
    private void SetQuestionSet(string result)
    {
        Debug.Log("Received Questions: " + result);

        // qSet is replaced wholesale. An empty question list makes the questions[0] access throw,
        // so the current question and the server queue are never set.
        qSet = Newtonsoft.Json.JsonConvert.DeserializeObject<SessionSettings>(result);
        Debug.Log(string.Format("Received Q set: {0} questions", qSet.questions.Count));
        Debug.Log(string.Format("Received Q set: {0} questions", qSet.questions));
        Debug.Log("Received Q set: " + qSet.questions[0].settings.text + " questions");

        Debug.Log(string.Format("Received Q set: {0} questions", qSet));
        var queue = new PageQueue(qSet);
        questionID = 0;
        currentQuestion = qSet.questions[questionID];
        Debug.Log(string.Format("Loaded Question: {0}", currentQuestion));
        // Only the server hands the queue to the game state; clients keep just qSet and
        // currentQuestion.
        if (isServer)
        {
            Debug.Log("Trying to set question queue");
            // The game state is found by its clone name.
            GameObject.Find("GameStateInterface(Clone)").GetComponent<GameStateInterface>().SetQuestionQueue(queue);
            Debug.Log("Set Question in GameStateInterface");
        }


    }
    //Gets a question set from the server so users can aggregate.
    public void GetQuestionSet()
    {
        // With env "PROD" this requests questionSetURL + "/PROD.json"; SetQuestionSet receives the
        // body.
        string uri = string.Format("{0}/{1}.json", questionSetURL, env);
        Debug.Log("Requesting Question set from: " + uri);
        StartCoroutine(GetRequest(uri, SetQuestionSet));
    }
    #endregion

    #region Logging Data

    #endregion
    #region Mirror Stuff

    private void MirrorProcessed()
    {
    }
    #endregion

    #region API_Calls
    static string XRoomServiceHostKey = "";
    static string API_URL = "";
    #endregion
}
