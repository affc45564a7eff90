// The host example: does Unity's part for the admin and ranking screens. It builds the prefabs and the
// screens as the editor and a scene would, wires their fields, and plays the user's clicks and drags;
// every value it prints is computed by the project's scripts.
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Object = UnityEngine.Object;

// A fresh folder for the stand-in Firebase database, read back through file:// URLs.
string dir = Directory.CreateTempSubdirectory("firebase-").FullName;
// The database root reads this variable, so every value written lands under dir, and the question
// set URL set below points into the same folder.
Environment.SetEnvironmentVariable("FIREBASE_DATABASE_DIR", dir);

// Prefabs, as the editor keeps them under Resources (the art is blank).
Resources.Put("Question Editor", Make<QuestionEditorController>("Question Editor").gameObject);
Resources.Put("Confidence Slider", Make<Knob>("Confidence Slider").gameObject);
// The key must match the name ListController passes to Resources.Load when it builds list rows.
Resources.Put("List Element", Make<ListElement>("List Element").gameObject);
Resources.Put("Tick", Make<Image>("Tick").gameObject);
Resources.Put("Move Icon", Make<Image>("Move Icon").gameObject);

// The admin screen.
Make<NetworkSettings>("Network Settings");
DatabaseAccessor database = Make<DatabaseAccessor>("Database");
database.isServer = true;
database.questionSetURL = new Uri(Path.Combine(dir, "questionSet")).AbsoluteUri;
ModeratorController moderator = Make<ModeratorController>("Moderator");
moderator.database = database;
Object.Instantiate(Make<GameStateInterface>("GameStateInterface"), null);
QuestionPlanner planner = MakePlanner();
planner.moderator = moderator;

Console.WriteLine("== Admin screen (the database is new, so the first fetch finds no question set)");
database.Init();
// Waits up to five seconds for the accessor to report ready; on timeout SpinUntil returns false
// and the script carries on regardless.
SpinWait.SpinUntil(() => database.ready, 5000);
planner.AddQuestion();
planner.AddQuestion();
// Array order follows the container's child hierarchy, top down.
QuestionEditorController[] editors = planner.questionContainer.GetComponentsInChildren<QuestionEditorController>();
editors[0].SetText("Which fruit is best?");
editors[1].SetText("Which season is best?");
planner.responseSlider.value = 5;
// Assigning value fires no change callback, so the readout is refreshed by calling its handler
// with the new value.
planner.UpdateResponsesReadout(planner.responseSlider.value);
planner.usernameToggle.isOn = true;
planner.UploadQuestionSet();
database.GetQuestionSet();

QuestionPlanner secondPlanner = MakePlanner();
// Calls Update by name, as the first frame would, since nothing runs the player loop here.
secondPlanner.gameObject.SendMessage("Update");
SessionSettings settings = secondPlanner.GetSessionSettings();
Console.WriteLine("== A second planner shows: " + string.Join(" | ", secondPlanner.GetQuestions().Select(q => q.settings.text)));
Console.WriteLine(string.Format("== Its session settings: responsesPerRound={0} captureIP={1} asynchronous={2} requireUsername={3}", settings.responsesPerRound, settings.captureIP, settings.asnychronous, settings.requireUsername));

// The ranking screen.
FlipChartController chart = Make<FlipChartController>("Flip Chart");
Image background = Make<Image>("Background");
DarkModeColorSwitcher switcher = background.gameObject.AddComponent<DarkModeColorSwitcher>();
switcher.lightModeColor = new Color(1, 1, 1);
switcher.darkModeColor = new Color(0.1f, 0.1f, 0.1f);
// darkMode starts false, so this sets it true and hands true to every subscriber of the static
// event.
chart.ToggleDarkMode();
Console.WriteLine(string.Format("== Dark mode {0}: background colour {1} {2} {3}", chart.darkMode, background.color.r, background.color.g, background.color.b));

CounterController counter = Make<CounterController>("Counter");
counter.tickParent = new GameObject("Move Icons");
counter.flipsRemainingText = Make<TextMeshProUGUI>("Moves Remaining");
counter.Init(3, false);
counter.SetVisibility(true);
counter.RedrawFlips(1);
Console.WriteLine("== Counter: " + counter.flipsRemainingText.text);

GameObject rankingScreen = new GameObject("Scaled Ranking");
// The ListController shares its object with the ReorderableList, which GetComponentInParent still
// finds because it checks the object itself first.
Make<ReorderableList>("List", rankingScreen.transform).gameObject.AddComponent<ListController>();
ScaledRankingController ranking = rankingScreen.AddComponent<ScaledRankingController>();
ranking.slideArea = (RectTransform)new GameObject("Slide Area").transform;
// The slide area spans y from -100 to 100.
ranking.slideArea.rect = new Rect(0, -100, 10, 200);
ranking.sliderParent = new GameObject("Knobs").transform;
ranking.minRankingDifference = 0.05f;
List<string> shown = new List<string> { "Apple", "Banana", "Cherry", "Date" };
ranking.Init(shown);
rankingScreen.SendMessage("Update");
// Drags the second knob to pointer height 50; only the pointer's y is used, and the result stays
// within that knob's min and max rank.
ranking.sliderParent.GetComponentsInChildren<Knob>()[1].OnDrag(new PointerEventData { position = new Vector2(0, 50) });
List<float> answers = ranking.GetAnswers();
Console.WriteLine("== Answers: " + string.Join(" ", answers.Select(a => a.ToString("0.###"))));

// By MoveAlgorithm's measures this reorder of shown gives distance 4 (Apple 1, Banana 1, Cherry 2,
// Date 0) and one item moved, since Apple, Banana and Date keep their order.
QuestionResponse response = new QuestionResponse { initialList = shown, finalList = new List<string> { "Cherry", "Apple", "Banana", "Date" }, totalMovesAllotted = 3 };
AggregationLogEntry entry = new AggregationLogEntry(1, new User(), shown, 0, response, null, answers.ToArray());
Console.WriteLine(string.Format("== Log entry: move distance {0}, items moved {1}", entry.moveDist, entry.moveCount));

static T Make<T>(string name, Transform parent = null) where T : Component, new()
{
    // A null parent leaves the object at the scene root.
    GameObject gameObject = new GameObject(name);
    gameObject.transform.SetParent(parent);
    return gameObject.AddComponent<T>();
}

static QuestionPlanner MakePlanner()
{
    QuestionPlanner planner = Make<QuestionPlanner>("Question Planner");
    // The container is a child of the planner, so editors placed under it reach the planner
    // through GetComponentInParent.
    planner.questionContainer = Make<VerticalLayoutGroup>("Questions", planner.transform).transform;
    planner.numResponseReadout = Make<TextMeshProUGUI>("Responses Readout");
    planner.responseSlider = Make<Slider>("Responses Slider");
    planner.captureIPToggle = Make<Toggle>("Capture IP");
    planner.asynchronousToggle = Make<Toggle>("Asynchronous");
    planner.usernameToggle = Make<Toggle>("Require Username");
    planner.defaultSettings = new QuestionSettings { text = "New question" };
    return planner;
}
