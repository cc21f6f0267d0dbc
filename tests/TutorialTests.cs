/*
 * Starts Tutorial_new in game mode and checks the hint panel in each form of Tutorial.Open, the
 * trigger points the player walks through, and a new player's sign-up. Hints are read as HintText
 * lines from Program.Show's listing, and Hints counts TutObj components to tell whether a hint
 * object exists. The sign-up tests depend on the server: one reads the profile back, and the other
 * stops and restarts the server to see the registration retried.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Issue 5: the tutorial's hints and triggers, and the sign-up of a new player.</summary>
public class TutorialTests : GameTest
{
    public TutorialTests()
    {
        // A new player's load plays the tutorial as a level.
        ControlGame._typeGame = ControlGame.TypeGame.Game;
        Program.Start("Tutorial_new");
    }

    static string W(string key) { return LocalizationManager.GetWord(key); }
    static string Hint(string text) { return "HintText: \"" + text + "\""; }
    static int Hints() { return Object.FindObjectsOfType<TutObj>().Length; }

    [Fact]
    public void HintsOpenInEachFormAndClose()
    {
        Assert.Contains(Hint(W("Tutorial_text_0")), Program.Show());
        // The first hint sits at y -175, the same offset passed to the delayed form below.
        Assert.Equal(new Vector2(0f, -175f), GameObject.Find("HintPanel").GetComponent<RectTransform>().anchoredPosition);
        // After 5.1 seconds, the first hint has given way to the second.
        Run("wait 5.1");
        Assert.Contains(Hint(W("Tutorial_text_1")), Program.Show());
        Assert.Equal(1, Hints());
        Tutorial.Close();
        // With a delay of one second, no TutObj exists at 0.5 seconds and the hint is shown at
        // 1.1.
        Tutorial.Open("late", 1f, -175f);
        Run("wait 0.5");
        Assert.Equal(0, Hints());
        Run("wait 0.6");
        Assert.Contains(Hint("late"), Program.Show());
        Tutorial.Close();
        // Both timed hints are gone after 1.1 seconds. The named one's GetSave is true while it is
        // open and false after it closes.
        Tutorial.Open("brief", 1f, false);
        Tutorial.Open("named", 1f, "HintNamed");
        Assert.True(Tutorial.GetSave("HintNamed"));
        Run("wait 1.1");
        Assert.Equal(0, Hints());
        Assert.False(Tutorial.GetSave("HintNamed"));
        // The position form shows the panel's ArrowUI at that local position, and CloseArrow hides
        // it again.
        Tutorial.Open("arrow", new Vector3(1f, 2f, 0f));
        Transform arrowUI = Tutorial.instance.panel.transform.Find("HintPanel/ArrowUI");
        Assert.True(arrowUI.gameObject.activeSelf);
        Assert.Equal(new Vector3(1f, 2f, 0f), arrowUI.localPosition);
        Tutorial.CloseArrow();
        Assert.False(arrowUI.gameObject.activeSelf);
        Transform target = GameObject.Find("CheckPoint").transform;
        // The transform form activates an ArrowUI child on the given target.
        Tutorial.Open("on parent", target);
        Assert.True(target.Find("ArrowUI").gameObject.activeSelf);
        // The world form spawns an Arrow prefab, which after a frame sits at (52, 0, 0), the spot
        // the grenade trigger also uses below. Close destroys it a frame later.
        Tutorial.Open("world", GameObject.Find("PositionGrenade").transform, -100f);
        Run("wait 0.02");
        Assert.Equal(new Vector3(52f, 0f, 0f), GameObject.Find("Arrow(Clone)").transform.position);
        Tutorial.Close();
        Run("wait 0.02");
        Assert.Null(GameObject.Find("Arrow(Clone)"));
        Assert.DoesNotContain(Hint("world"), Program.Show());
    }

    [Fact]
    public void TriggersShowTheCameraHintOnceThenTheGrenadeHint()
    {
        // Opening the door and stepping to x 40 fires the camera hint and sets FirstTutorial's
        // invisible flag.
        Run("click Tutorial OpenDoor", "move Player 40 0 0");
        Assert.Contains(Hint(W("Tutorial_text_6")), Program.Show());
        Assert.True(FirstTutorial.instance.invisible);
        Run("move Player 0 0 0", "move Player 40 0 0");
        // Leaving and re-entering must not add a second camera hint: Assert.Single counts matching
        // lines of the listing.
        Assert.Single(Program.Show().Split('\n'), l => l.Contains(Hint(W("Tutorial_text_6"))));
        // Moving on to x 50 replaces the camera hint with the grenade hint and its arrow.
        Run("move Player 50 0 0");
        string shown = Program.Show();
        Assert.DoesNotContain(Hint(W("Tutorial_text_6")), shown);
        Assert.Contains(Hint(W("Tutorial_text_11")), shown);
        Assert.Equal(new Vector3(52f, 0f, 0f), GameObject.Find("Arrow(Clone)").transform.position);
    }

    [Fact]
    public void SignUpRegistersThePlayerAndLoadsTheGame()
    {
        // A stray StatusPlayer is created first to show that the sign-up leaves none behind.
        new GameObject("Leftover").AddComponent<StatusPlayer>();
        Run("scene Tutorial_new", "click SignUp CreatePlayer", "wait 0.1");
        Assert.Empty(Object.FindObjectsOfType<StatusPlayer>());
        Assert.Equal("US", PlayerSave.GetString("CountryCode"));
        string id = PlayerSave.GetString("PlayerID");
        Assert.NotEmpty(id);
        Assert.Contains("Lang_1: \"" + W("Tutorial_1") + "\"", Program.Show());
        // A two-letter name keeps the OK button disabled.
        Run("set InputName ab");
        Assert.Contains("ButtonOk: button (off)", Program.Show());
        // Trace: '!' and '.' are dropped, and so are the second space and the second '_', so
        // "a!b.c d e_f_" becomes "abc de_f".
        Run("set InputName a!b.c d e_f_", "set Age 2");
        Assert.Contains("InputName: input \"abc de_f\"", Program.Show());
        Assert.True(GameObject.Find("ButtonOk").GetComponent<UnityEngine.UI.Button>().interactable);
        // Within 1.1 seconds OK moves to the load scene with Tutorial and EndReg at 1. Ten seconds
        // later the game scene numbered by SceneGamePlayer is active.
        Run("click SignUp OkData", "wait 1.1");
        Assert.Equal("load", SceneManager.GetActiveScene().name);
        Assert.Equal(1, PlayerSave.GetInt("Tutorial"));
        Assert.Equal(1, PlayerSave.GetInt("EndReg"));
        Run("wait 10");
        Assert.Equal("Scene_" + PlayerSave.GetInt("SceneGamePlayer"), SceneManager.GetActiveScene().name);
        WWWForm form = new WWWForm();
        form.AddField("idPlayer", id);
        // The profile fetched by the new id must contain the entered name.
        Assert.Contains("abc de_f", new WWW(ServerData.hosts[0] + "/Replica/ProfilePlayer/getProfile.php", form).text);
    }

    [Fact]
    public void FailedRegistrationIsRetriedUntilTheServerAnswers()
    {
        Run("click SignUp CreatePlayer", "wait 0.1", "set InputName Neo");
        // With the server stopped, the registration fails and EndReg stays 0. Once the server
        // starts again, the retry succeeds within 0.1 seconds without another click.
        server.Stop();
        Run("click SignUp OkData", "wait 0.5");
        Assert.Equal(0, PlayerSave.GetInt("EndReg"));
        server.Start();
        Run("wait 0.1");
        Assert.Equal(1, PlayerSave.GetInt("EndReg"));
    }
}
