// Settings, stats, seed info, exit, links, update popup, the splash bar, the small components, the Spine example.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Spine.Unity.Examples;
using Xunit;

/// <summary>Records the animation events that a test gives a clip ("Played:Name").</summary>
public class PlayedRecorder : MonoBehaviour
{
    /// <summary>
    /// Played sets this to the clip name carried by the event. It stays null if that clip never
    /// ran, which is how the truck test tells an unused car from a used one.
    /// </summary>
    public string last;
    void Played(string clip) => last = clip;
}

public class ComponentsTests : FarmTest
{
    /// <summary>
    /// Captures everything written to the console while act runs. The finally restores the previous
    /// writer even when act throws, so a failed step cannot leave later output going into this
    /// StringWriter.
    /// </summary>
    static string Out(Action act)
    {
        var old = Console.Out;
        var w = new StringWriter();
        Console.SetOut(w);
        try { act(); } finally { Console.SetOut(old); }
        return w.ToString();
    }

    /// <summary>
    /// Gives the animator a 0.1-second clip whose event carries the clip name to Played. An
    /// existing recorder on the object is reused, so several clips on one animator share one
    /// recorder and last holds whichever played most recently.
    /// </summary>
    static PlayedRecorder Record(Animator a, string clip)
    {
        a.AddClip(clip, 0.1f, "Played:" + clip);
        return a.gameObject.GetComponent<PlayedRecorder>() ?? a.gameObject.AddComponent<PlayedRecorder>();
    }

    [Fact]
    public void SettingsSlidersSetVolumesAndTheNextLoadRestoresThem()
    {
        Load();
        var ui = Gm.uIControl;
        Input("GameManager.OpenSetting");
        Assert.True(ui.settingObj.activeSelf);
        Assert.Equal(1f, ui.musicSlider.value);
        // Both background sources, game and party, are expected to follow music at 0.3, and the
        // effects source follows sound at 0.6. onValueChanged fires only because each new value
        // differs from the slider's current one.
        ui.musicSlider.value = 0.3f;
        ui.soundSlider.value = 0.6f;
        Assert.Equal(0.3f, Gm.audioControl.bgGame.volume);
        Assert.Equal(0.3f, Gm.audioControl.bgParty.volume);
        Assert.Equal(0.6f, Gm.audioControl.soundSource.volume);
        Input("GameManager.CloseSetting");
        Assert.False(ui.settingObj.activeSelf);
        Assert.True(ui.gameplayObj.activeSelf);

        // Pausing first lets the session save the volumes. The restarted scene must then read them
        // back into both the audio sources and the sliders.
        Input("pause");
        Restart();
        Assert.Equal(0.3f, Gm.audioControl.bgGame.volume);
        // After the restart the sound value is expected on playerUpSource too, not only on
        // soundSource.
        Assert.Equal(0.6f, Gm.audioControl.playerUpSource.volume);
        Input("GameManager.OpenSetting");
        Assert.Equal(0.3f, Gm.uIControl.musicSlider.value);
        Assert.Equal(0.6f, Gm.uIControl.soundSlider.value);
    }

    [Fact]
    public void StatsPanelShowsLevelHarvestsCropsGoldAndDefaultName()
    {
        Load();
        var ui = Gm.uIControl;
        Gm.dataConfig.level = 7;
        Gm.dataConfig.countReset = 3;
        Gm.dataConfig.profitEarn = 2500;
        Gm.CountProductUnlock = 4;
        Input("GameManager.OpenStats");
        Assert.True(ui.statsObj.activeSelf);
        Assert.False(ui.obj.activeSelf);
        // The expected texts match one to one: level 7, countReset 3 as harvests,
        // CountProductUnlock 4 as crops, profitEarn 2500 abbreviated to 2.5K, and the default
        // name, since no name is set here.
        Assert.Equal(new[] { "7", "3", "4", "2.5K", "Name Stoner" },
            new[] { ui.statsLevelTxt.text, ui.statsHarvestTxt.text, ui.statsCropTxt.text, ui.statsGoldTxt.text, ui.txtNameStats.text });
        Input("GameManager.CloseStats");
        Assert.False(ui.statsObj.activeSelf);
        Assert.True(ui.obj.activeSelf);
    }

    [Fact]
    public void SeedInfoTogglesAndShowsTheSeedsOfAHarvest()
    {
        Load();
        var ui = Gm.uIControl;
        // A lifetime profit of 9e10 is expected to show 300 seeds. The harvest test expects 20
        // seeds for 4e8.
        Gm.ProfitTotal = 9e10;
        Input("GameManager.OpenSeedInfo");
        Assert.True(ui.seedInfo.activeSelf);
        Assert.False(ui.obj.activeSelf);
        Assert.Equal("300", ui.totalSeedReset.text);
        Assert.True(ui.totalSeedReset.gameObject.activeInHierarchy);
        // A second OpenSeedInfo closes the panel instead of opening it again, and brings the main
        // panel back.
        Input("GameManager.OpenSeedInfo");
        Assert.False(ui.seedInfo.activeSelf);
        Assert.True(ui.obj.activeSelf);
    }

    /// <summary>
    /// Escape is held down through one 0.02-second Run and released through another, so the press
    /// and the release fall in separate steps.
    /// </summary>
    void Back()
    {
        Input("key Escape down");
        Run(0.02f);
        Input("key Escape up");
        Run(0.02f);
    }

    [Fact]
    public void BackOpensTheExitPanelOnlyWithoutAPopupAndExitEndsTheLoop()
    {
        Load();
        var ui = Gm.uIControl;
        Input("GameManager.OpenSetting");
        Back();
        Assert.False(ui.panelExitGame.activeSelf);
        Input("GameManager.CloseSetting");
        Back();
        Assert.True(ui.panelExitGame.activeSelf);
        Input("GameManager.CloseExitGame");
        Assert.False(ui.panelExitGame.activeSelf);
        // This back press reopens the exit panel, so ExitGame is pressed from the panel.
        Back();
        Input("GameManager.ExitGame");
        Assert.True(EngineLoop.quitRequested);
        // Once quit is requested the loop must run no more frames, so a one-second Run leaves
        // frameCount unchanged.
        int frame = Time.frameCount;
        Run(1);
        Assert.Equal(frame, Time.frameCount);
    }

    [Fact]
    public void PolicyStoreAndMoreGameButtonsOpenTheirLinks()
    {
        Load();
        var text = Out(() =>
        {
            Input("GameManager.policy");
            Input("GameManager.UpdateGameNow 0");
            Input("GameManager.OpenMoreGame");
        });
        // Each button is expected to print an OpenURL line. The store and market links are checked
        // only up to id=, so any package name after it passes.
        Assert.Contains("OpenURL: https://policy.example/privacy", text);
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", text);
        Assert.Contains("OpenURL: market://details?id=", text);
    }

    /// <summary>
    /// The rows show four cases. With no saved version the popup stays hidden but 1 is stored. A
    /// saved 0 while online shows it and stores 1. A saved 1 shows nothing. Offline, a saved 0
    /// shows nothing and stays 0. The -9 default in GetInt would expose a case that stored nothing.
    /// </summary>
    [Theory]
    [InlineData(null, true, false, 1)]
    [InlineData(0, true, true, 1)]
    [InlineData(1, true, false, 1)]
    [InlineData(0, false, false, 0)]
    public void UpdatePopupShowsOnceWhenTheBuildIsNewerAndOnline(int? saved, bool online, bool shown, int savedAfter)
    {
        if (saved != null) PlayerPrefs.SetInt("GameVersion", saved.Value);
        if (!online) Application.internetReachability = NetworkReachability.NotReachable;
        // The finally restores reachability even if Load throws. It is a static setting, so every
        // later test would otherwise inherit NotReachable.
        try { Load(); }
        finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
        Assert.Equal(shown, Gm.popupUpdateGame.activeSelf);
        Assert.Equal(savedAfter, PlayerPrefs.GetInt("GameVersion", -9));
        Input("GameManager.UpdateGameNow 1");
        Assert.False(Gm.popupUpdateGame.activeSelf);
    }

    [Fact]
    public void SplashBarFillsShowsPercentAndOpensTheFarm()
    {
        Load(0);
        var label = UnityEngine.Object.FindObjectOfType<textSPL>();
        Run(1.5f);
        int pct = int.Parse(label.txt.text.Replace(" %", ""));
        // At 1.5 seconds the label should read about 50, which implies a bar that fills in about 3
        // seconds. The 48 to 52 range absorbs frame steps.
        Assert.InRange(pct, 48, 52);
        // The label and the bar must agree: a fillAmount of 0.5 times 100, rounded, gives 50.
        Assert.Equal(pct, (int)Math.Round(label.bar.fillAmount * 100));
        Assert.Matches("^\\d\\d %$", label.txt.text);
        Run(1.6f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<GameManager>());
    }

    [Fact]
    public void SplashWaitsForACloudLoadBeforeOpeningTheFarm()
    {
        Load(0);
        // While syncing is set, the splash is expected to stop at 100 % and stay on scene 0
        // however long it runs. Clearing it lets the farm open within 0.1 seconds.
        SaveGame.Instance.syncing = true;
        Run(3.5f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("100 %", UnityEngine.Object.FindObjectOfType<textSPL>().txt.text);
        SaveGame.Instance.syncing = false;
        Run(0.1f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void WindmillTurnsSpeedDegreesPerSecond()
    {
        Load();
        var mill = Scenes.Find("windmill").transform;
        float z = mill.eulerAngles.z;
        Run(1);
        // Mathf.Repeat folds the difference into 0 to 360, so a wrap still counts: going from 300
        // to 30 gives Repeat(-270, 360) = 90. The 88 to 92 range means about 90 degrees in one
        // second.
        Assert.InRange(Mathf.Repeat(mill.eulerAngles.z - z, 360), 88, 92);
    }

    [Fact]
    public void TruckAnimatesOnlyCarsInUseAndItsLeavingClipStartsTheHarvestReset()
    {
        Load();
        var xe = UnityEngine.Object.FindObjectOfType<XeControl>(true);
        // Only car1 gets an unlockDecoration. car3 is shown without one, and the test expects the
        // animator at index 2 to stay silent as the car not in use.
        Gm.GetDataDecoration("car1").unlockDecoration = 2;
        Gm.ShowGameObjectDecoration("car1");
        Gm.ShowGameObjectDecoration("car3");
        var used = Record(xe.anim[0], "Run");
        var unused = Record(xe.anim[2], "Run");
        xe.gameObject.SetActive(true);
        Input("GameManager.ConfirmMarket"); // the truck's leaving clip runs the cars, then idles them and resets the farm
        Run(0.2f);
        Assert.Equal("Run", used.last);
        Assert.Null(unused.last);
        // animCua's type is expected at 2 while the truck leaves and back at 1 once it idles. By
        // then the farm reset has raised countReset from 0 to 1.
        Assert.Equal(2, xe.animCua.GetInteger("type"));
        Run(2);
        Assert.Equal(1, xe.animCua.GetInteger("type"));
        Assert.Equal(1, Gm.dataConfig.countReset);
    }

    [Fact]
    public void BinClipEventsStepTheAnimatorTypeAndEndAnimResetsIt()
    {
        Load();
        var bin = Scenes.Find("trash1");
        // Activates the bin and each of its parents, because an object under an inactive parent is
        // not active in the hierarchy and its animator would not play.
        for (var t = bin.transform; t != null; t = t.parent) t.gameObject.SetActive(true);
        var anim = bin.GetComponent<thungRacControl>().anim;
        anim.Play("Appear");
        // The clip's events are expected to step Type: still 0 at 1.5 seconds, 1 by 2.1 seconds,
        // and back to 0 by 3.2 seconds after EndAnim resets it.
        Run(1.5f);
        Assert.Equal(0, anim.GetInteger("Type"));
        Run(0.6f);
        Assert.Equal(1, anim.GetInteger("Type"));
        Run(1.1f);
        Assert.Equal(0, anim.GetInteger("Type"));
        // Two calls with 1, followed by 1.05 seconds, are expected to leave Type at 2 rather than
        // 1.
        bin.SendMessage("chuyenAnimThungRac", 1);
        bin.SendMessage("chuyenAnimThungRac", 1);
        Run(1.05f);
        Assert.Equal(2, anim.GetInteger("Type"));
    }

    [Fact]
    public void SeedFliesToTheSeedCounterAndIsReusedFromThePool()
    {
        Load();
        var target = Gm.uIControl.seedAnim.transform;
        var counter = Record(Gm.uIControl.seedAnim, "scalenhe");
        Gm.uIControl.uiSeed.SetActive(true); // as from level 6
        var from = Gm.uIControl.txtScaleHarvest.transform.parent.GetChild(2); // where the season summary sends seeds from
        Gm.InitSeed(from);
        var seed = Gm.GetComponentInChildren<SeedFly>(true);
        // A seed in flight is out of seedFlyList. It goes back in only once it lands and is
        // hidden, and that is what lets the second InitSeed reuse it.
        Assert.DoesNotContain(seed, Gm.seedFlyList);
        var start = Vector3.Distance(seed.transform.position, target.position);
        Run(0.5f);
        // At 0.5 seconds the seed must have closed at least 0.5 of the distance while still being
        // at least 0.5 away from the counter.
        Assert.InRange(Vector3.Distance(seed.transform.position, target.position), 0.5f, start - 0.5f);
        Run(0.7f);
        Assert.True(Vector3.Distance(target.position, seed.transform.position) < 1e-4f);
        Assert.False(seed.gameObject.activeSelf);
        Assert.Contains(seed, Gm.seedFlyList);
        Assert.Equal("scalenhe", counter.last);

        // With the seed back in the pool, InitSeed is expected to reactivate it rather than create
        // another, so only one SeedFly exists under the manager, inactive ones included.
        Gm.InitSeed(from);
        Assert.True(seed.gameObject.activeSelf);
        Assert.Single(Gm.GetComponentsInChildren<SeedFly>(true));
    }

    [Fact]
    public void SpineExampleDragsRunsJumpsShootsAndTheCameraFollowsWithinBounds()
    {
        Load(2);
        Run(2);
        var drag = Scenes.Find("draggable").transform;
        var at = drag.position;
        var p = Camera.main.WorldToScreenPoint(at);
        Assert.True(p.x > 0 && p.x < Screen.width && p.y > 0 && p.y < Screen.height);
        // FormattableString.Invariant writes the coordinates with a dot as the decimal separator,
        // whatever the current culture.
        Input(FormattableString.Invariant($"mouse {p.x} {p.y}"));
        Run(0.1f);
        Input("mousedown");
        Run(0.1f);
        Input(FormattableString.Invariant($"mouse {p.x + 108} {p.y}"));
        Run(0.1f);
        Input("mouseup");
        Input("mouse 0 0");
        Run(0.1f);
        Input("mousedown"); // a press beside it drags nothing
        Run(0.1f);
        Input("mouse 108 0");
        Run(0.1f);
        Input("mouseup");
        Run(0.1f);
        // An orthographic camera spans 2 × orthographicSize × aspect world units across
        // Screen.width pixels. The 0.2 factor for a 108-pixel drag therefore holds for a screen
        // 1080 pixels wide. The second drag, which started beside the object, must add nothing.
        Assert.Equal(at.x + 0.2f * Camera.main.orthographicSize * Camera.main.aspect, drag.position.x, 2);
        Assert.Equal(at.y, drag.position.y, 2);

        var boy = UnityEngine.Object.FindObjectOfType<SpineboyBeginnerModel>();
        var cam = Camera.main.transform;
        // With left, Fire1 and Jump held, the boy is expected in the air at 0.1 seconds and back
        // on y 0 by 1 second, about 5 units to the left. The camera's x must lie between the boy
        // and -1, so it trails him, and more than ten shots must have been fired.
        Input("axis Horizontal -1");
        Input("button Fire1 down");
        Input("button Jump down");
        Run(0.1f);
        Assert.True(boy.transform.position.y > 0);
        Run(0.9f);
        Assert.Equal(0, boy.transform.position.y);
        Assert.InRange(boy.transform.position.x, -5.3f, -4.7f);
        Assert.InRange(cam.position.x, boy.transform.position.x, -1);
        Assert.True(boy.shots > 10);
        Input("axis Horizontal 0");
        Run(0.1f);
        // Placed far outside the level with no input, the boy stays at -100 after 3 seconds, while
        // the camera stops at its bound of x -20, y 1.
        boy.transform.position = new Vector3(-100, 0, 0);
        Run(3);
        Assert.Equal(-100, boy.transform.position.x);
        Assert.Equal(-20, cam.position.x, 2);
        Assert.Equal(1, cam.position.y, 2);
    }
}
