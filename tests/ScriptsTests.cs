using Firebase.Database;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;
using Object = UnityEngine.Object;

// The stand-in engine's objects are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Objects are built as a scene would; Start, Update and UI events are played as Unity does.
public class ScriptsTests
{
    /// <summary>
    /// Two distinct colours, compared by value in the assertions because Color is a struct.
    /// </summary>
    static readonly Color On = new Color(0, 1, 0);
    static readonly Color Off = new Color(1, 0, 0);
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own empty temporary folder
    /// for the database.
    /// </summary>
    readonly string dir = Directory.CreateTempSubdirectory("firebase-").FullName;

    public ScriptsTests()
    {
        // The stub database reads this variable each time RootReference is fetched, so this test's
        // writes land in its own folder.
        Environment.SetEnvironmentVariable("FIREBASE_DATABASE_DIR", dir);
        // The live list is static, so a game-state clone left by an earlier test would still be
        // found by that name; the loop destroys clones until Find returns null.
        while (GameObject.Find("GameStateInterface(Clone)") is GameObject old)
        {
            Object.Destroy(old);
        }
        // Prefabs the scripts load by name; Put also drops each one from the Find search, so only
        // instantiated clones are live.
        Resources.Put("Tick", Make<Image>("Tick").gameObject);
        Resources.Put("Move Icon", Make<Image>("Move Icon").gameObject);
        Resources.Put("Question Editor", Make<QuestionEditorController>("Question Editor").gameObject);
        Resources.Put("Confidence Slider", Make<Knob>("Confidence Slider").gameObject);
        Resources.Put("List Element", Make<ListElement>("List Element").gameObject);
    }

    /// <summary>
    /// The object is parented before the component is added, so Awake and OnEnable run with the
    /// hierarchy already in place.
    /// </summary>
    static T Make<T>(string name, Transform parent = null) where T : Component, new()
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent);
        return gameObject.AddComponent<T>();
    }

    /// <summary>
    /// Pointer events carry only a screen position; x is 5, inside the 10-wide slide area of the
    /// ranking test.
    /// </summary>
    static PointerEventData Pointer(float y)
    {
        return new PointerEventData { position = new Vector2(5, y) };
    }

    [Fact]
    public void CounterBuildsTicksAndCountsDownFlipsThenMoves()
    {
        CounterController counter = Make<CounterController>("Counter");
        counter.tickParent = new GameObject("Ticks");
        TMP_Text text = counter.flipsRemainingText = Make<TextMeshProUGUI>("Text");
        counter.onColor = On;
        counter.offColor = counter.textError = Off;
        counter.Init(3, true);
        counter.SetVisibility(true);
        // With 2 of 3 flips used, 3 - 2 = 1 remains: one tick is on and the text is singular and
        // fully opaque.
        counter.RedrawFlips(2);
        Image[] ticks = counter.tickParent.transform.GetComponentsInChildren<Image>();
        Assert.Equal(new[] { On, Off, Off }, ticks.Select(t => t.color));
        Assert.Equal(("Tick(Clone)", "1 Flip Remaining", 1f), (ticks[0].gameObject.name, text.text, text.alpha));
        // Going past the limit shows the fixed text in the error colour.
        counter.RedrawFlips(4);
        Assert.Equal(("No Flips Left", Off), (text.text, text.color));

        // Switching to move mode yields exactly two Move Icon clones, both on, so the three flip
        // ticks must be gone.
        counter.Init(2, false);
        ticks = counter.tickParent.transform.GetComponentsInChildren<Image>();
        Assert.Equal(new[] { On, On }, ticks.Select(t => t.color));
        Assert.Equal(("Move Icon(Clone)", "2 Moves Remaining"), (ticks[1].gameObject.name, text.text));
        counter.SetVisibility(false);
        Assert.Equal(0, text.alpha);
    }

    [Fact]
    public void DarkModeSwitchersFollowTheToggleWhileEnabled()
    {
        FlipChartController chart = Make<FlipChartController>("Flip Chart");
        Image panel = Make<Image>("Panel");
        panel.gameObject.AddComponent<DarkModeColorSwitcher>().lightModeColor = On;
        Image icon = Make<Image>("Icon");
        Sprite dark = icon.gameObject.AddComponent<DarkModeImageSwitcher>().darkModeImage = new Sprite();
        // The first toggle enters dark mode, so the icon takes its dark sprite.
        chart.ToggleDarkMode();
        Assert.Same(dark, icon.sprite);

        GameObject label = new GameObject("Label");
        label.SetActive(false);
        // The label is inactive when its components are added, so nothing runs until
        // SetActive(true) sends OnEnable; that call must apply the current dark colour on its own.
        TMP_Text text = label.AddComponent<TMP_Text>();
        label.AddComponent<DarkModeColorSwitcher>().darkModeColor = Off;
        label.SetActive(true);
        Assert.Equal(Off, text.color);

        // A disabled switcher is not updated: toggling back to light mode gives the panel its
        // light colour while the hidden icon keeps the dark sprite.
        icon.gameObject.SetActive(false);
        chart.ToggleDarkMode();
        Assert.Equal(On, panel.color);
        Assert.Same(dark, icon.sprite);
    }

    [Fact]
    public void DraggedListElementFollowsThePointerUntilDropped()
    {
        DragOrderContainer container = Make<DragOrderContainer>("Container");
        DragOrderObject item = Make<DragOrderObject>("Item", Make<ListController>("List", container.transform).transform);
        // The stub never plays Start, so the test sends it before dragging.
        item.gameObject.SendMessage("Start");
        item.OnBeginDrag(Pointer(0));
        Assert.Same(item.gameObject, container.objectBeingDragged);
        item.OnDrag(Pointer(42));
        // Only y follows the pointer; x stays 0 although the pointer's x is 5.
        Assert.Equal(new Vector3(0, 42), item.transform.position);
        item.OnEndDrag(Pointer(42));
        Assert.Null(container.objectBeingDragged);
    }

    static float[] Answers(ScaledRankingController ranking)
    {
        // Rounds to three places so that small float errors don't break the exact comparisons.
        return ranking.GetAnswers().Select(a => MathF.Round(a, 3)).ToArray();
    }

    [Fact]
    public void ScaledRankingMakesKnobsThatDragBetweenTheirNeighbours()
    {
        GameObject root = new GameObject("Scaled Ranking");
        Make<ReorderableList>("List", root.transform).gameObject.AddComponent<ListController>();
        ScaledRankingController ranking = root.AddComponent<ScaledRankingController>();
        ranking.slideArea = (RectTransform)new GameObject("Slide Area").transform;
        // The slide area spans y from -100 (yMin) to 100 (yMax), 200 high.
        ranking.slideArea.rect = new Rect(0, -100, 10, 200);
        ranking.sliderParent = new GameObject("Knobs").transform;
        ranking.minRankingDifference = 0.05f;
        // Six items spread evenly from 0 to 1 in steps of 1 / 5 = 0.2. Both ends and the third
        // knob are frozen.
        ranking.Init(new List<string> { "a", "b", "c", "d", "e", "f" });
        Knob[] knobs = ranking.sliderParent.GetComponentsInChildren<Knob>();
        Assert.Equal(new[] { true, false, true, false, false, true }, knobs.Select(k => k.freeze));
        Assert.Equal("f", knobs[5].linkedObject.GetComponent<ListElement>().text);
        Assert.Equal(new[] { 0f, 0.2f, 0.4f, 0.6f, 0.8f, 1f }, Answers(ranking));
        Assert.False(ranking.GetComponentInChildren<ReorderableList>().IsDraggable);

        root.SendMessage("Update");
        // The expected values fit (100 - y) / 200 over the slide area. For y = -70 this gives 170
        // / 200 = 0.85, which lies between the neighbours 0.6 and 1 with the 0.05 gap kept. For y
        // = 500 it gives -2, held at 0 + 0.05 = 0.05 next to the first knob. The frozen last knob
        // stays at 1.
        knobs[1].OnDrag(Pointer(500));
        knobs[4].OnDrag(Pointer(-70));
        knobs[5].OnDrag(Pointer(0));
        Assert.Equal(new[] { 0f, 0.05f, 0.4f, 0.6f, 0.85f, 1f }, Answers(ranking));

        // After Reset, a new Init must rebuild with only the three new elements, spaced 1 / 2
        // apart.
        ranking.Reset();
        ranking.Init(new List<string> { "x", "y", "z" });
        Assert.Equal(3, ranking.GetComponentInChildren<ListController>().GetListElements().Count);
        Assert.Equal(new[] { 0f, 0.5f, 1f }, Answers(ranking));
    }

    static QuestionPlanner BuildPlanner()
    {
        // A planner with the controls the tests use; added questions start with the text New.
        QuestionPlanner planner = Make<QuestionPlanner>("Planner");
        planner.questionContainer = Make<VerticalLayoutGroup>("Questions", planner.transform).transform;
        planner.numResponseReadout = Make<TMP_Text>("Readout");
        planner.responseSlider = Make<Slider>("Responses");
        planner.captureIPToggle = Make<Toggle>("Capture IP");
        planner.asynchronousToggle = Make<Toggle>("Asynchronous");
        planner.usernameToggle = Make<Toggle>("Username");
        planner.defaultSettings = new QuestionSettings { text = "New" };
        return planner;
    }

    static string Texts(QuestionPlanner planner)
    {
        return string.Join(",", planner.GetQuestions().Select(q => q.settings.text));
    }

    DatabaseAccessor BuildAccessor(string env)
    {
        // The env name picks the question-set file, so DEV reads questionSet/DEV.json.
        Make<NetworkSettings>("Network Settings").env = env;
        DatabaseAccessor database = Make<DatabaseAccessor>("Database");
        database.isServer = true;
        database.questionSetURL = new Uri(Path.Combine(dir, "questionSet")).AbsoluteUri;
        database.Init();
        // Loading completes asynchronously, so the helper waits up to 5000 ms for ready and fails
        // the test if ready never turns true.
        Assert.True(SpinWait.SpinUntil(() => database.ready, 5000));
        return database;
    }

    string Read(string path)
    {
        return File.ReadAllText(Path.Combine(dir, path));
    }

    [Fact]
    public void PlannerEditsQuestionsAndUploadsThemThroughTheModerator()
    {
        QuestionPlanner planner = BuildPlanner();
        planner.AddQuestion();
        planner.AddQuestion();
        planner.AddQuestion();
        QuestionEditorController[] editors = planner.questionContainer.GetComponentsInChildren<QuestionEditorController>();
        editors[0].SetText("A");
        editors[1].SetText("B");
        // The array keeps creation order. MoveUp on the first editor and MoveDown on the last
        // change nothing, while A moving down past B gives B,A,New.
        editors[0].MoveUp();
        editors[0].MoveDown();
        editors[2].MoveDown();
        Assert.Equal("B,A,New", Texts(planner));
        // editors[1] still holds B, so deleting it leaves A,New; RemoveQuestion then drops one
        // question and AddQuestion adds a New one back.
        editors[1].DeleteQuestion();
        planner.RemoveQuestion();
        planner.AddQuestion();
        Assert.Equal("A,New", Texts(planner));

        // 3.7 is shown as 3: the readout drops the fraction.
        planner.UpdateResponsesReadout(3.7f);
        Assert.Equal("3", planner.numResponseReadout.text);
        planner.responseSlider.value = 3;
        planner.captureIPToggle.isOn = planner.usernameToggle.isOn = true;
        planner.moderator = Make<ModeratorController>("Moderator");
        planner.moderator.database = BuildAccessor("DEV");
        // The upload goes through the moderator's accessor to questionSet/DEV.json and is read
        // back as a SessionSettings.
        planner.UploadQuestionSet();
        SessionSettings uploaded = JsonConvert.DeserializeObject<SessionSettings>(Read("questionSet/DEV.json"));
        Assert.Equal("A", uploaded.questions[0].settings.text);
        Assert.Equal((2, 3, true, false, true), (uploaded.questions.Count, uploaded.responsesPerRound, uploaded.captureIP, uploaded.asnychronous, uploaded.requireUsername));
    }

    [Fact]
    public void PlannerFillsItselfFromAGameStateOnceItHasQuestions()
    {
        // Instantiated so that it is named GameStateInterface(Clone), the name the constructor
        // clears between tests.
        GameStateInterface state = Object.Instantiate(Make<GameStateInterface>("GameStateInterface"), null);
        QuestionPlanner planner = BuildPlanner();
        planner.gameObject.SendMessage("Update");
        // With no questions yet, the planner leaves gameState unset.
        Assert.Null(planner.gameState);

        state.sessionSettings = new SessionSettings { responsesPerRound = 4, asnychronous = true };
        state.sessionSettings.questions.Add(new Question { settings = new QuestionSettings { text = "Fruit" } });
        // Once a question exists, the next Update fills the question list, the readout, the slider
        // and the asynchronous toggle.
        planner.gameObject.SendMessage("Update");
        Assert.Equal("Fruit", Texts(planner));
        Assert.Equal(("4", 4f, true), (planner.numResponseReadout.text, planner.responseSlider.value, planner.asynchronousToggle.isOn));
    }

    [Fact]
    public void AccessorLoadsTheQuestionSetIntoTheGameStateAndBacksUpTheSession()
    {
        SessionSettings set = new SessionSettings();
        set.questions.Add(new Question { settings = new QuestionSettings { text = "Fruit" } });
        // Written before the accessor starts, so its load finds one question.
        FirebaseDatabase.DefaultInstance.RootReference.Child("questionSet").Child("DEV").SetRawJsonValueAsync(JsonUtility.ToJson(set));
        GameStateInterface state = Object.Instantiate(Make<GameStateInterface>("GameStateInterface"), null);
        DatabaseAccessor database = BuildAccessor("DEV");
        Assert.Equal("Fruit", state.sessionSettings.questions[0].settings.text);
        // DEV gives context ID 1 and PROD gives 2.
        Assert.Equal(1, database.GetContextID());

        QuestionResponse response = new QuestionResponse { finalList = new List<string> { "b", "a" } };
        database.UploadGameState(new List<QuestionResponse> { response }, new List<ConfidenceResponse>(), new List<AggregationLogEntry>(), "s1");
        Assert.Equal(JsonUtility.ToJson(database.qSet), Read("Sessions/s1/Session.json"));
        Assert.Equal("a", JsonConvert.DeserializeObject<List<QuestionResponse>>(Read("Sessions/s1/QuestionResponses.json"))[0].finalList[1]);
        // Each empty list is written as [], so the two files concatenate to [][].
        Assert.Equal("[][]", Read("Sessions/s1/ConfidenceResponses.json") + Read("Sessions/s1/AggregationLog.json"));
    }

    [Fact]
    public void AccessorLogsAnErrorWhenTheEnvHasNoQuestionSet()
    {
        GameStateInterface state = Object.Instantiate(Make<GameStateInterface>("GameStateInterface"), null);
        SessionSettings before = state.sessionSettings;
        TextWriter standardError = Console.Error;
        StringWriter errors = new StringWriter();
        // Standard error is swapped for a StringWriter because the stub's Debug.LogError writes
        // there; it is restored before the asserts.
        Console.SetError(errors);
        // The fresh folder has no PROD.json, so the load fails and the game state keeps the same
        // settings object.
        Assert.Equal(2, BuildAccessor("PROD").GetContextID());
        Console.SetError(standardError);
        Assert.Contains("PROD.json: Error", errors.ToString());
        Assert.Same(before, state.sessionSettings);
    }

    [Fact]
    public void AccessorChecksTheUserInOnlyOnceLoggedAndASecondHasPassed()
    {
        DatabaseAccessor database = BuildAccessor("DEV");
        database.user = new User { username = "ann" };
        string file = Path.Combine(dir, "users", "ann.json");
        database.hasLoggedUsername = true;
        // Logged, but less than a second since setup, so no user file is written yet.
        database.gameObject.SendMessage("Update");
        Assert.False(File.Exists(file));
        // Sleeping 1.1 s passes the one-second gap, but with hasLoggedUsername off, Update still
        // writes nothing.
        Thread.Sleep(1100);
        database.hasLoggedUsername = false;
        database.gameObject.SendMessage("Update");
        Assert.False(File.Exists(file));
        database.hasLoggedUsername = true;
        // With both conditions met, Update writes users/ann.json.
        database.gameObject.SendMessage("Update");
        Assert.Equal("ann", JsonConvert.DeserializeObject<User>(File.ReadAllText(file)).username);
    }

    [Fact]
    public void LogEntryMeasuresHowFarTheReceivedListMoved()
    {
        List<string> shown = new List<string> { "a", "b", "c", "d" };
        QuestionResponse response = new QuestionResponse { finalList = new List<string> { "b", "c", "d", "a" } };
        // Distance: a moves from 0 to 3 and b, c and d move one place each, so 3 + 1 + 1 + 1 = 6.
        // The longest run kept in order, b c d, has 3 items, so 4 - 3 = 1 move.
        AggregationLogEntry entry = new AggregationLogEntry(1, new User(), shown, 5f, response, null, null);
        Assert.Equal((6f, 1), (entry.moveDist, entry.moveCount));
        // Fully reversed, the longest run kept in order is one item, so 4 - 1 = 3 moves.
        Assert.Equal(3, MoveAlgorithm.CalcItemsMoved(shown, new List<string> { "d", "c", "b", "a" }));
        Assert.Null(new AggregationLogEntry(1, new User(), shown, 5f, null, null, null).receivedList);
    }

    [Fact]
    public void RequestQueueHandsOutRequestsUpToThePage()
    {
        AggregationRequestQueue queue = new AggregationRequestQueue();
        AggregationRequest first = new AggregationRequest(new User(), 1, null);
        queue.AddRequestToQueue(first);
        queue.AddRequestToQueue(new AggregationRequest(new User(), 2, null));
        queue.AddRequestToQueue(new AggregationRequest(new User(), 3, null));
        // With three queued, a page of two hands out two.
        Assert.Equal(2, queue.GetAvailableRequests(2).Count);
        queue.ResolveRequest(first, new List<string> { "a" });
        Assert.Equal("a", first.result[0]);
        Assert.Single(queue.GetAvailableRequests(2));
        // Clear empties the queue and resets hasNewUpdates.
        queue.Clear();
        Assert.Empty(queue.GetAvailableRequests(3));
        Assert.False(queue.hasNewUpdates);
    }

    [Fact]
    public void UserTakesAnIdAndUrlParametersAndKeepsTheLatestLogs()
    {
        User user = new User();
        Application.absoluteURL = "https://rank.example/play?group=7";
        user.AssignUniqueID();
        // The unique ID parses as an int, and the query after ? is kept as urlParams.
        Assert.True(int.TryParse(user.uniqueID, out _));
        Assert.Equal("group=7", user.urlParams);
        // Thirty logs leave the last 26, log 4 through log 29.
        for (int i = 0; i < 30; i++)
        {
            user.AddLog("log " + i);
        }
        Assert.Equal(("log 4", "log 29", 26), (user.logs[0], user.logs[25], user.logs.Count));
    }

    [Fact]
    public void UtilitiesItemizeListsAndCheckInPastAMinute()
    {
        // Each item sits on its own line as index) text, after a leading newline.
        Assert.Equal("\n0) x\n1) y\n", DebugLogUtils.ListToItemizedString(new List<string> { "x", "y" }));
        FixedTimeCheckIn checkIn = new FixedTimeCheckIn();
        Assert.False(checkIn.ShouldCheckIn());
        // A fresh instance doesn't check in; moving the last check-in 61 seconds back crosses the
        // minute.
        checkIn.lastCheckIn = DateTime.UtcNow.AddSeconds(-61);
        Assert.True(checkIn.ShouldCheckIn());
    }
}
