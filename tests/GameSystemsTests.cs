/*
 * Tests single game components in small scenes that each test builds in code. Most tests create
 * their objects inside Scene, so they are built together through Engine.Build. They wire listeners
 * as persistent UnityEvent listeners, advance time with Engine.Frame or Engine.Run, and then
 * assert. The events a test watches are turned into strings in the log list, so one Assert.Equal
 * on the list checks which events fired and in what order. Fields are set by name through
 * Engine.Set and read back through Engine.Get.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static UnityEditor.Events.UnityEventTools;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.UI;
using Xunit;

public class GameSystemsTests : TestBase
{
    /// <summary>
    /// xUnit makes a new instance of the test class for each test, so each test starts with an
    /// empty log. Helpers that append to it are instance members; the builders that don't are
    /// static.
    /// </summary>
    readonly List<string> log = new List<string>();

    /// <summary>
    /// Returns a listener that records the given name when it is invoked, so the log keeps the
    /// order in which the wired events fired.
    /// </summary>
    UnityAction Log(string call) => () => log.Add(call);

    /// <summary>
    /// Creates a GameObject with the extra component types and then adds T. A call whose extra
    /// arguments are all typeof(...) binds to this overload.
    /// </summary>
    static T Add<T>(string name, params Type[] more) where T : Component => new GameObject(name, more).AddComponent<T>();

    /// <summary>
    /// Adds T and fills its fields from alternating name and value arguments, such as "settings",
    /// settings. Any extra argument that is not a Type selects this overload instead of the one
    /// above.
    /// </summary>
    static T Add<T>(string name, params object[] fields) where T : Component => Engine.Set(new GameObject(name).AddComponent<T>(), fields);

    /// <summary>
    /// Creates a ScriptableObject and fills its fields by name in the same way. With no arguments
    /// the asset keeps its default values, which several tests depend on, such as the 150 s timer.
    /// </summary>
    static T Asset<T>(params object[] fields) where T : ScriptableObject => Engine.Set(ScriptableObject.CreateInstance<T>(), fields);

    /// <summary>
    /// Runs the builder inside Engine.Build and returns what it produced through the captured
    /// local. The test can then keep references to the objects created during the build.
    /// </summary>
    static T Scene<T>(Func<T> build)
    {
        T built = default;
        Engine.Build(() => built = build());
        return built;
    }

    /// <summary>
    /// Looks up a UnityEvent field by name and adds a persistent listener to it. The cast throws if
    /// the named field is not a parameterless UnityEvent.
    /// </summary>
    static void On(object c, string ev, UnityAction call) => AddPersistentListener((UnityEvent)Engine.Get(c, ev), call);

    /// <summary>
    /// Does the same for one-argument events, so the listener receives each value the event passes,
    /// for example the timer feeding the slider.
    /// </summary>
    static void On<T>(object c, string ev, UnityAction<T> call) => AddPersistentListener((UnityEvent<T>)Engine.Get(c, ev), call);

    /// <summary>
    /// Compares with the == operator of Vector3 rather than exact Equals, and puts both vectors in
    /// the failure message.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(expected == actual, expected + " != " + actual);

    /// <summary>
    /// Points Console.Out at a StringWriter while act runs and returns everything written to it.
    /// Afterwards it puts the previous writer back.
    /// </summary>
    static string Output(Action act)
    {
        var (old, text) = (Console.Out, new StringWriter());
        Console.SetOut(text);
        act();
        Console.SetOut(old);
        return text.ToString();
    }

    /// <summary>
    /// Builds a GameManager with default GameSettings, an empty Pools transform and an optional
    /// base camera point. The camera test needs that point to get isBaseResult.
    /// </summary>
    static GameManager Game(CameraPoint home = null) => Add<GameManager>("Game",
        "settings", Asset<GameSettings>(), "enemyPoolsContainer", new GameObject("Pools").transform, "baseCameraPoint", home);

    [Fact]
    public void Timer_CountsDownOnTheSliderAndEndsOnce()
    {
        // The shared settings give a one-second night, so the slider's max and start value are
        // both 1. The timer is only switched on by the Night object's onStart listener, which
        // passes the stored true, so the countdown waits for the first frame.
        var bar = Scene(() =>
        {
            var settings = Asset<TimerSettings>("nightTime", 1f);
            var ui = Add<TimerUIHandler>("TimerUI", "progressBar", Add<Slider>("Bar"), "settings", settings);
            var timer = Add<TimerManager>("Timer", "settings", settings);
            On<float>(timer, "onTimeChange", time => ui.ProgressBar = time);
            On(timer, "onTimeEnd", Log("end"));
            AddBoolPersistentListener(Add<StartEvent>("Night").onStart, timer.SetTimerState, true);
            return (Slider)Engine.Get(ui, "progressBar");
        });
        Engine.Frame();
        Assert.Equal((1f, 1f), (bar.maxValue, bar.value));
        Engine.Run(0.5f);
        Assert.Equal(0.5f, bar.value, 2);
        // The extra 1.5 s overshoots the end by a second. The bar stays at 0, and log.Single
        // proves that onTimeEnd fired exactly once.
        Engine.Run(1.5f);
        Assert.Equal((0f, "end"), (bar.value, log.Single()));
    }

    [Fact]
    public void Timer_StopFreezesAndRestartBeginsFromTheFullTime()
    {
        // Default settings start the timer at 150. One running second leaves 149, and the stopped
        // second changes nothing. Switching the timer on again resets it to 150 instead of
        // resuming.
        var timer = Add<TimerManager>("Timer", "settings", Asset<TimerSettings>());
        timer.SetTimerState(true);
        Engine.Run(1);
        timer.SetTimerState(false);
        Engine.Run(1);
        Assert.Equal(149, timer.Timer, 2);
        timer.SetTimerState(true);
        Assert.Equal(150, timer.Timer);
    }

    // Seduce: a ghost 10 m in front of the camera, seducing at 50 per second.

    static (SeduceManager, SeducingObject, Image) SeduceScene(float screamerChance) => Scene(() =>
    {
        var settings = Asset<SeduceSettings>();
        // The ghost gets its Enemy, BoxCollider and Renderer along with it. The manager is handed
        // only the Enemy and still tracks the ghost's SeducingObject.
        var ghost = Add<SeducingObject>("Ghost", typeof(Enemy), typeof(BoxCollider), typeof(Renderer));
        ghost.transform.position = new Vector3(0, 0, 10);
        ghost.settings = Asset<SeducingObjectSettings>("seduceIncrementer", 50f, "screamerChanceIncrementer", screamerChance);
        var ui = Add<SeduceUIHandler>("SeduceUI", "setting", settings, "progressBar", Add<Image>("Bar"));
        var manager = Add<SeduceManager>("Seduce", "checkingCamera", Add<Camera>("Camera"), "settings", settings);
        On<float>(manager, "onSeduceChanged", seduce => ui.SeduceBar = seduce);
        manager.SearchNewSeducersInArray(new MonoBehaviour[] { ghost.GetComponent<Enemy>() });
        return (manager, ghost, (Image)Engine.Get(ui, "progressBar"));
    });

    [Fact]
    public void Seduce_MeterFillsTheBarWhileTheSeducerIsInViewUntilSeduced()
    {
        var (manager, ghost, bar) = SeduceScene(0);
        On(manager, "onSeduced", Log("seduced"));
        // At 50 per second the meter is at 50 of 100 after 1 s, so fillAmount is 0.5. After 2.1 s
        // in total it would reach 105, so onSeduced must have fired once.
        Engine.Run(1);
        Assert.Equal(0.5f, bar.fillAmount, 2);
        Engine.Run(1.1f);
        Assert.Equal("seduced", log.Single());
        Assert.True(ghost.InSeducingProcess);
    }

    [Fact]
    public void Seduce_OnlyTheSeducerThatFillsTheMeterIsFlaggedAndSeducedFiresOnce()
    {
        var (manager, ghost, _) = SeduceScene(0);
        // A second seducer 2 m to the side adds only 1 per second. Both are in view, but only the
        // ghost ends up flagged InSeducingProcess, and onSeduced still fires once.
        var slow = Add<SeducingObject>("Slow", typeof(Enemy), typeof(BoxCollider), typeof(Renderer));
        slow.transform.position = new Vector3(2, 0, 10);
        slow.settings = Asset<SeducingObjectSettings>("seduceIncrementer", 1f, "screamerChanceIncrementer", 0f);
        manager.SetNewSeducers(new[] { ghost, slow });
        On(manager, "onSeduced", Log("seduced"));
        Engine.Run(2.1f);
        Assert.Equal("seduced", log.Single());
        Assert.Equal((true, false), (ghost.InSeducingProcess, slow.InSeducingProcess));
    }

    [Fact]
    public void Seduce_DrainsWhenHiddenBehindAColliderOffScreenOrBehindAndTweensToAValue()
    {
        var (manager, ghost, _) = SeduceScene(0);
        // The wall at z 5 hides the ghost at z 10 from the camera. At x 20 the ghost is off
        // screen, and at z −10 it is behind the camera. Over these three seconds the meter drains
        // 9 points, from 50 to 41.
        Add<BoxCollider>("Wall").transform.position = new Vector3(0, 0, 5);
        manager.Seduce = 50;
        foreach (var at in new[] { new Vector3(0, 0, 10), new Vector3(20, 0, 10), new Vector3(0, 0, -10) })
        {
            ghost.transform.position = at;
            Engine.Run(1);
        }
        Assert.Equal(41, manager.Seduce, 1);
        // The tween runs from 41 toward 91. After 2.5 s it is at 66, the midpoint, and after 5 s
        // it is within 0.2 of 91.
        manager.TweenSeduceToPercent(91);
        Engine.Run(2.5f);
        Assert.Equal(66, manager.Seduce, 0);
        Engine.Run(2.5f);
        Assert.InRange(manager.Seduce, 90.8f, 91);
    }

    [Fact]
    public void Seduce_ScreamerCheckRaisesAScreamerOnTheViewedSeducer()
    {
        // A screamer increment of 1000 per second raises a screamer during the run. The manager's
        // onScreamed is logged before the ghost's own onScreamer, and the meter drops from 70–72
        // to 64–66 across the scream.
        var (manager, ghost, _) = SeduceScene(1000);
        On(manager, "onScreamed", Log("screamed"));
        On(ghost, "onScreamer", Log("ghost"));
        Engine.Run(1.1f);
        Assert.InRange(manager.Seduce, 70, 72);
        Engine.Run(2);
        Assert.Equal(new[] { "screamed", "ghost" }, log);
        Assert.InRange(manager.Seduce, 64, 66);
    }

    /// <summary>
    /// Places a trigger ScareArea on the x axis, with its endless flag and use count set by name.
    /// </summary>
    static ScareArea Area(bool endless, int uses, float x)
    {
        var area = Engine.Set(Add<ScareArea>("Area", typeof(BoxCollider)), "_isEndless", endless, "_useCount", uses);
        area.GetComponent<BoxCollider>().isTrigger = true;
        area.transform.position = new Vector3(x, 0, 0);
        return area;
    }

    (ScareManager, Enemy, Text) ScareScene(params ScareArea[] areas)
    {
        var counter = Add<ScareCounterUIHandler>("CounterUI", "label", Add<Text>("Counter"));
        var manager = Add<ScareManager>("Scare", "areas", areas);
        On<int>(manager, "onScareAreaUseCountSet", counter.UpdateCounter);
        // The counter listens both to the manager's count report and to every area's
        // onUseCountChange, so the label shows the count reported last. The enemy stays at the
        // origin, inside any area placed at x 0.
        foreach (var area in areas) On<int>(area, "onUseCountChange", counter.UpdateCounter);
        On<bool>(manager, "onAvailableScare", can => log.Add("can " + can));
        var enemy = Add<Enemy>("Enemy", typeof(BoxCollider));
        On(enemy, "onScare", Log("scared"));
        return (manager, enemy, (Text)Engine.Get(counter, "label"));
    }

    [Fact]
    public void Scare_ActiveAreaScaresTheEnemiesInsideAndCountsItsUseDown()
    {
        var area = Area(false, 1, 0);
        var (manager, _, label) = Scene(() => ScareScene(area));
        // The first frame reports no scare available, because no area is active yet. Once the area
        // is active and another frame has run, the enemy inside it makes a scare available and the
        // label shows "x1".
        Engine.Frame();
        manager.SetActiveScareArea(area);
        Engine.Frame();
        Assert.Equal("x1", label.text);
        // A single scare logs "scared", drops the label to "x0" and reports the area unavailable
        // again.
        manager.ScareActiveArea();
        Engine.Frame();
        Assert.Equal("x0", label.text);
        Assert.Equal(new[] { "can False", "can True", "scared", "can False" }, log);
    }

    [Fact]
    public void Scare_UsedUpAreaDoesNothingAndEndlessAreaShowsNoCounter()
    {
        ScareArea usedUp = Area(false, 0, 0), endless = Area(true, 0, 10);
        // Built without Scene. The area with no uses keeps the enemy in scareables, but
        // ScareActiveArea scares nobody.
        var (manager, enemy, label) = ScareScene(usedUp, endless);
        Engine.Frame();
        manager.SetActiveScareArea(usedUp);
        manager.ScareActiveArea();
        Assert.Single(usedUp.scareables);
        // Moving the enemy to x 10 and running a frame takes it out of usedUp. The endless area
        // then scares it despite a use count of 0 and leaves the counter text empty.
        enemy.transform.position = new Vector3(10, 0, 0);
        Engine.Frame();
        Assert.Empty(usedUp.scareables);
        manager.SetActiveScareArea(endless);
        manager.ScareActiveArea();
        Assert.Equal("", label.text);
        Assert.Equal(new[] { "can False", "can False", "scared" }, log);
    }

    // Navigation: A (z 0) and B (z 3) lead to each other; enemies walk 3 m/s.

    static Waypoint Point(string name, float z, GameObject container = null, bool warp = true)
    {
        // Makes a waypoint at the given z, parented to the container when one is given; warp marks
        // it as a place where enemies can be warped.
        var point = Add<Waypoint>(name, "_isWarpPlace", warp);
        point.transform.parent = container?.transform;
        point.transform.position = new Vector3(0, 0, z);
        return point;
    }

    /// <summary>
    /// A is always a warp place, and bWarps decides whether B is one too. The enemy starts at (5,
    /// 5, 5), away from both points, so a warp shows up as a change of position.
    /// </summary>
    static (NavigationManager, Enemy, Waypoint, Waypoint) NavigationScene(bool bWarps) => Scene(() =>
    {
        var container = new GameObject("Waypoints");
        var (a, b) = (Point("A", 0, container), Point("B", 3, container, bWarps));
        (a.possibleWays, b.possibleWays) = (new[] { b }, new[] { a });
        var enemy = Engine.Set(Add<Enemy>("Enemy", typeof(BoxCollider)), "speed", 3f);
        enemy.transform.position = new Vector3(5, 5, 5);
        return (Add<NavigationManager>("Navigation", "waypointsHierarchyContainer", container), enemy, a, b);
    });

    [Fact]
    public void Navigation_EnemyWarpsToAWarpPlaceAndGetsANewWayOnEachArrival()
    {
        var (nav, enemy, a, b) = NavigationScene(false);
        // B is not a warp place, so registering the enemy must put it on A, and A's only way leads
        // to B. At 3 m/s the 3 m to B take 1 s, so after 1.1 s the enemy has been given B's only
        // way, back to A.
        nav.SetNewWalkableElements(new IWalkable[] { enemy });
        Near(a.Position, enemy.transform.position);
        Assert.Same(b, enemy.CurrentTarget);
        Engine.Run(1.1f);
        Assert.Same(a, enemy.CurrentTarget);
    }

    [Fact]
    public void Navigation_RandomWaypointsNeverRepeatAndAreasOrDestinationsRedirect()
    {
        var (nav, enemy, a, _) = NavigationScene(true);
        nav.SetNewWalkableElements(new IWalkable[] { enemy });
        // With two warp places, every random warp has to pick the other one. Pairing each z with
        // the one before it (Skip(1).Zip) must therefore find no repeats.
        var warps = Enumerable.Range(0, 6).Select(i => { nav.WarpObjectToRandomWaypoint(enemy.gameObject); return enemy.transform.position.z; }).ToList();
        Assert.All(warps.Skip(1).Zip(warps), w => Assert.NotEqual(w.First, w.Second));
        // D is outside the waypoint container, yet it still becomes the registered enemy's target.
        var destination = Point("D", 20);
        nav.SetDestinationToRandomWalkable(destination.gameObject);
        Assert.Same(destination, enemy.CurrentTarget);
        var area = Engine.Set(Add<DirectionArea>("Area", typeof(BoxCollider)), "directingTo", a);
        area.GetComponent<BoxCollider>().isTrigger = true;
        area.transform.position = enemy.transform.position = new Vector3(0, 0, 10);
        // The enemy stands stopped inside a trigger area that points to A. After one frame it
        // targets A and has already moved below z 10, so the area also sets it walking.
        enemy.IsWalk = false;
        Engine.Frame();
        Assert.Same(a, enemy.CurrentTarget);
        Assert.True(enemy.transform.position.z < 10);
    }

    [Fact]
    public void CameraPoints_ButtonPutsTheCameraOnThePointTurnsItLocallyAndReportsTheBase()
    {
        var (camera, window, home, game, button) = Scene(() =>
        {
            var (home, window, button) = (Add<CameraPoint>("Base"), Add<CameraPoint>("Window"), Add<Button>("ToWindow"));
            // The window faces yaw 90. The RotationSetter later adds another 90 on top of the
            // copied rotation, so the camera ends at yaw 180 and its forward becomes Vector3.back.
            window.transform.position = new Vector3(3, 1, 4);
            window.transform.rotation = Quaternion.Euler(0, 90, 0);
            var camera = Add<Camera>("Camera", typeof(TransformSetter));
            var mask = Add<CameraMaskSetter>("Mask", "mask", (LayerMask)5);
            var look = Add<RotationSetter>("LookBack", "target", camera.transform, "rotation", new Vector3(0, 90, 0));
            var game = Game(home);
            On<bool>(game, "isBaseResult", isBase => log.Add("base " + isBase));
            var click = button.onClick;
            // The click listeners run in the order they are added. First the window's transform is
            // copied to the camera, then GameManager is told of the warp, the mask 5 is set on the
            // camera, and finally the local turn is applied.
            AddObjectPersistentListener(click, camera.GetComponent<TransformSetter>().SetTransformByAnother, window.transform);
            AddObjectPersistentListener(click, game.OnWarpToPoint, window);
            AddObjectPersistentListener(click, mask.SetCameraMask, camera);
            AddPersistentListener(click, look.Set);
            return (camera, window, home, game, button);
        });
        button.onClick.Invoke();
        Near(window.transform.position, camera.transform.position);
        Near(Vector3.back, camera.transform.rotation * Vector3.forward);
        Assert.Equal(5, camera.cullingMask);
        // Warping to the home point given to Game reports true. The earlier warp to the window
        // reported false.
        game.OnWarpToPoint(home);
        Assert.Equal(new[] { "base False", "base True" }, log);
    }

    void ListenToAds(InterstitialListener interstitial, RewardedVideoListener video)
    {
        On(interstitial, "onAdsClosed", Log("closed"));
        On(video, "onVideoFinished", Log("rewarded"));
        On<bool>(interstitial, "onAdsLoadAbility", can => log.Add("ad " + can));
        On<bool>(video, "onVideoLoadAbility", can => log.Add("video " + can));
    }

    [Fact]
    public void Ads_SubscribedShowsRaiseTheirCloseAndRewardOnceEvenWhilePaused()
    {
        var (first, second, interstitial, video) = Scene(() => (Add<AdsManager>("Ads"), Add<AdsManager>("Ads"),
            Add<InterstitialListener>("Interstitial"), Add<RewardedVideoListener>("Rewarded")));
        ListenToAds(interstitial, video);
        Engine.Frame();
        // Of two AdsManagers, the second is destroyed by the first frame, and a destroyed Unity
        // object converts to false. The first one becomes Instance.
        Assert.False(second);
        Assert.Same(first, AdsManager.Instance);
        interstitial.ShowAndSubscribe();
        // The video is shown with timeScale 0, and both callbacks still arrive within 0.5 s. The
        // filter drops the load-ability entries that end in True, leaving only the close and the
        // reward.
        Time.timeScale = 0;
        video.ShowAndSubscribe();
        Engine.Run(0.5f);
        Assert.Equal(new[] { "closed", "rewarded" }, log.Where(call => !call.EndsWith("True")));
    }

    [Fact]
    public void Ads_ReleaseBuildReportsNoAdAndPaysOnlyAFinishedSubscribedVideo()
    {
        Debug.isDebugBuild = false;
        var (interstitial, video) = (Add<InterstitialListener>("Interstitial"), Add<RewardedVideoListener>("Rewarded"));
        ListenToAds(interstitial, video);
        interstitial.ShowAndSubscribe();
        video.ShowAndSubscribe();
        // A close reported as not finished pays nothing. Two finished closes pay once, and the
        // filter drops the load-ability reports that end in False.
        video.onRewardedVideoClosed(false);
        Engine.Run(0.5f);
        Assert.DoesNotContain("rewarded", log);
        video.onRewardedVideoClosed(true);
        video.onRewardedVideoClosed(true);
        Engine.Run(0.5f);
        Assert.Equal(new[] { "rewarded" }, log.Where(call => !call.EndsWith("False")));
        // No AdsManager is created in this test, yet one named AdsManager is the Instance by the
        // end.
        Assert.Equal("AdsManager", AdsManager.Instance.name);
    }

    [Fact]
    public void DebugTools_SetQualityAndTimeScaleAndTheGamePauses()
    {
        var (tools, game) = Scene(() => (Add<TestStuff>("TestStuff"), Game()));
        // Medium and low map to quality levels 2 and 1. GameManager.SetTimeScale(0) then pauses by
        // writing Time.timeScale.
        tools.SetGraphicsToMedium();
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        tools.SetGraphicsToLow();
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        tools.SetTimeScale(3);
        Assert.Equal(3, Time.timeScale);
        game.SetTimeScale(0);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void DebugTools_ReleaseHidesTestStuffAndDebugFlowLogsOnlyInDebugBuildsWithShowDebug()
    {
        // Builds a fresh game whose DebugFlow has the given showDebug and captures what
        // SetTimeScale(1) prints. Only a debug build with showDebug on prints the message.
        string Print(bool debugBuild, bool showDebug)
        {
            Debug.isDebugBuild = debugBuild;
            var game = Engine.Set(Scene(() => Game()), "debug", Engine.Set(new DebugFlow(), "showDebug", showDebug));
            return Output(() => game.SetTimeScale(1));
        }
        Assert.Contains("Setted time scale to 1", Print(true, true));
        Assert.Empty(Print(true, false));
        Assert.Empty(Print(false, true));
        // Depends on the release flag left by the last Print call: a TestStuff created in a
        // release build ends up with its GameObject inactive.
        Assert.False(Add<TestStuff>("TestStuff").gameObject.activeSelf);
    }

    [Fact]
    public void EnergyBar_TakesMaxEnergyAsItsMaxAndShowsTheValueSet()
    {
        // Default EnergySettings give 1000 as the slider's maxValue. Setting 750 shows the value
        // 750 itself, not a fraction.
        var ui = Scene(() => Add<EnergyUIHandler>("Energy", "progressBar", Add<Slider>("Bar"), "settings", Asset<EnergySettings>()));
        ui.ProgressBar = 750;
        var bar = (Slider)Engine.Get(ui, "progressBar");
        Assert.Equal((1000f, 750f), (bar.maxValue, bar.value));
    }

    [Fact]
    public void Audio_DelayedLoopReplaysAfterTheGapAndPausesWhileDisabledAndRandomShotPlaysOneClip()
    {
        var source = Scene(() =>
        {
            var s = Add<AudioDelayedLoop>("Radio", "delay", 2f).GetComponent<AudioSource>();
            s.clip = new AudioClip { name = "hum", length = 1 };
            return s;
        });
        // With a one-second clip and a delay of 2, the source is playing at 0.5 s, silent at 1.5 s
        // and playing again at 2.5 s.
        Engine.Run(0.5f);
        Assert.True(source.isPlaying);
        Engine.Run(1);
        Assert.False(source.isPlaying);
        Engine.Run(1);
        Assert.True(source.isPlaying);
        // While the source is disabled it stays silent for 3 s. One frame after it is enabled
        // again, it is playing.
        source.enabled = false;
        Engine.Run(3);
        Assert.False(source.isPlaying);
        source.enabled = true;
        Engine.Frame();
        Assert.True(source.isPlaying);
        var shot = Add<RandomAudioShot>("Scream", "clips", new[] { new AudioClip { name = "a" }, new AudioClip { name = "b" } });
        // Each Play prints one line naming the object and the clip, so 20 calls give 20 lines. The
        // distinct lines must include both clips, so the pick varies between calls.
        var lines = Output(() => { for (int i = 0; i < 20; i++) shot.Play(); }).Split('\n', StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(20, lines.Length);
        Assert.Equal(new[] { "♪ Scream: a", "♪ Scream: b" }, lines.Distinct().OrderBy(line => line));
    }

    [Fact]
    public void Animation_UiEventsDriveTheSettersAndRestartARandomCutscene()
    {
        var (animator, toggle, button, cutscenes) = Scene(() =>
        {
            var (animator, toggle, button) = (Add<Animator>("Monster"), Add<Toggle>("Toggle"), Add<Button>("Button"));
            var cutscenes = new[] { Add<PlayableDirector>("Cut1"), Add<PlayableDirector>("Cut2") };
            var random = Add<RandomPlayableDirector>("Cutscenes", "list", cutscenes);
            var flag = Add<AnimatorBoolSetter>("Bool", "boolName", "Open", "animator", animator);
            var speed = Add<AnimatorFloatSetter>("Float", "floatName", "Speed", "animator", animator);
            var scream = Add<AnimatorTriggerSetter>("Trigger", "triggerName", "Scream", "animator", animator);
            // The toggle passes its own bool to SetBool. The button's listeners run in order:
            // Speed is set to 2.5, Scream is triggered, all cutscenes stop, and one random
            // cutscene plays. Because StopAll comes before PlayRandom, the cutscene that
            // PlayRandom starts is the one left playing.
            AddPersistentListener(toggle.onValueChanged, flag.SetBool);
            AddFloatPersistentListener(button.onClick, speed.SetFloat, 2.5f);
            AddPersistentListener(button.onClick, scream.SetTrigger);
            AddPersistentListener(button.onClick, random.StopAll);
            AddPersistentListener(button.onClick, random.PlayRandom);
            return (animator, toggle, button, cutscenes);
        });
        // Both cutscenes are moved to 5 s first. The check can then see that the chosen one
        // restarted at 0 while the other is paused with its GameObject inactive.
        cutscenes[0].Play();
        cutscenes[0].time = cutscenes[1].time = 5;
        toggle.isOn = true;
        button.onClick.Invoke();
        Assert.Equal((true, 2.5f, true), (animator.GetBool("Open"), animator.GetFloat("Speed"), animator.GetBool("Scream")));
        var played = cutscenes.Single(d => d.gameObject.activeSelf);
        var other = cutscenes.Single(d => d != played);
        Assert.Equal((PlayState.Playing, 0d, PlayState.Paused), (played.state, played.time, other.state));
    }

    [Fact]
    public void Animation_StateBehavioursActOnEnterOnceAtTheFirstEndOrOnExit()
    {
        var animator = Add<Animator>("Monster");
        var atEnter = Asset<AnimatorRandomFloatBehavior>("floatName", "Pose");
        // Sixty OnStateEnter calls must together write each of 0, 1, 2 and 3 to Pose and nothing
        // else.
        var poses = Enumerable.Range(0, 60).Select(i => { atEnter.OnStateEnter(animator, default, 0); return animator.GetFloat("Pose"); });
        Assert.Equal(new[] { 0f, 1, 2, 3 }, poses.Distinct().OrderBy(pose => pose));
        var atEnd = Asset<AnimatorBoolBehavior>("boolName", "Done", "actionTime", AnimatorActionType.OnAnimationEnd, "useRandom", false, "boolValue", true);
        // Each step reads Done and then clears it, so a true belongs only to the step that set it.
        // The bool is set on the first update that reaches 1, not again at 2, and again at 1 after
        // the state is entered a second time.
        var done = new[] { 0, 0.9f, 1, 2, 0, 1 }.Select(time =>
        {
            if (time == 0) atEnd.OnStateEnter(animator, default, 0);
            atEnd.OnStateUpdate(animator, new AnimatorStateInfo { normalizedTime = time }, 0);
            var set = animator.GetBool("Done");
            animator.SetBool("Done", false);
            return set;
        });
        Assert.Equal(new[] { false, false, true, false, false, true }, done);
        // OnStateExit sets the Hit trigger, and GetBool reports it as true here.
        var atExit = Asset<AnimatorTriggerRequestBehavior>("triggerName", "Hit", "actionTime", AnimatorActionType.OnStateExit);
        atExit.OnStateExit(animator, default, 0);
        Assert.True(animator.GetBool("Hit"));
    }

    [Fact]
    public void Animation_RootMotionKeepsThePositionTakesTheRotationAndScreamerPlaysARandomClip()
    {
        var (doll, screamer) = Scene(() =>
        {
            var doll = Add<AnimatorRootPositionBlocker>("Doll");
            doll.transform.position = new Vector3(1, 0, 2);
            var screamer = Add<ScreamerElement>("Screamer", typeof(Animator));
            screamer.transform.parent = doll.transform;
            var clips = new[] { new AnimationClip { name = "a" }, new AnimationClip { name = "b" } };
            screamer.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { animationClips = clips };
            return (doll, Engine.Set(screamer, "animator", screamer.GetComponent<Animator>()));
        });
        foreach (Component mover in new Component[] { doll, screamer })
        {
            // Each mover gets a root rotation of yaw 90 and is moved to (9, 9, 9). OnAnimatorMove
            // must put it back at (1, 0, 2) while taking the rotation, so its forward becomes (1,
            // 0, 0).
            mover.GetComponent<Animator>().rootRotation = Quaternion.Euler(0, 90, 0);
            mover.transform.position = new Vector3(9, 9, 9);
            mover.SendMessage("OnAnimatorMove", null);
            Near(new Vector3(1, 0, 2), mover.transform.position);
            Near(new Vector3(1, 0, 0), mover.transform.rotation * Vector3.forward);
        }
        // PlayRandomAnimation must start a state named after one of the controller's two clips.
        screamer.PlayRandomAnimation();
        Assert.Contains(screamer.GetComponent<Animator>().stateName, new[] { "a", "b" });
    }

    [Fact]
    public void SceneHelpers_StartupHidesAndDestroysTheMarkedObjects()
    {
        var (hint, dev, hiddenDev, kept) = Scene(() =>
        {
            new GameObject("Startup", typeof(StartupDisabler), typeof(StartupDestroyer));
            var hiddenDev = new GameObject("HiddenDev", typeof(DestroyOnStart));
            hiddenDev.SetActive(false);
            var kept = Add<DestroyOnStart>("Kept", "m_Enabled", false);
            return (new GameObject("Hint", typeof(DisableOnStart)), new GameObject("Dev", typeof(DestroyOnStart)), hiddenDev, kept);
        });
        // Hint is already inactive when the build returns, before any frame has run.
        Assert.False(hint.activeSelf);
        Engine.Frame();
        // After one frame Dev and the inactive HiddenDev are destroyed. Kept, whose DestroyOnStart
        // is disabled, survives. The bool casts test whether each Unity object is still alive.
        Assert.Equal((false, false, true, true), ((bool)dev, (bool)hiddenDev, (bool)kept, (bool)hint));
    }

    [Fact]
    public void SceneHelpers_LifecycleEventsFollowThePanelAndBoolEventsSplitAndReportEverySet()
    {
        var (panel, toggle, state) = Scene(() =>
        {
            var panel = new GameObject("Panel", typeof(EnableEvents), typeof(DisableEvents), typeof(StartEvent));
            On(panel.GetComponent<EnableEvents>(), "onEnable", Log("enable"));
            On(panel.GetComponent<DisableEvents>(), "onDisable", Log("disable"));
            On(panel.GetComponent<StartEvent>(), "onStart", Log("start"));
            var (toggle, result, state) = (Add<Toggle>("Toggle"), Add<BoolResultEvent>("Result"), Add<BoolStateEvent>("State"));
            On(result, "onTrueResult", Log("true"));
            On(result, "onFalseResult", Log("false"));
            On<bool>(state, "onStateChange", s => log.Add("state " + s));
            AddPersistentListener(toggle.onValueChanged, result.InvokeEvents);
            AddPersistentListener(toggle.onValueChanged, state.SetStateReverse);
            return (panel, toggle, state);
        });
        // Running 0.1 s logs enable and then start. Deactivating and reactivating logs disable and
        // enable without a second start, and destroying the panel logs one last disable.
        Engine.Run(0.1f);
        panel.SetActive(false);
        panel.SetActive(true);
        Engine.Frame();
        UnityEngine.Object.Destroy(panel);
        Engine.Frame();
        // Each toggle change first raises onTrueResult or onFalseResult, then SetStateReverse
        // reports the opposite state. SwitchState flips True back to False, and setting State to
        // False again still reports it.
        toggle.isOn = true;
        toggle.isOn = false;
        state.SwitchState();
        state.State = false;
        Assert.Equal(new[] { "enable", "start", "disable", "enable", "disable",
            "true", "state False", "false", "state True", "state False", "state False" }, log);
    }

    [Fact]
    public void Arrows_WaypointDrawsARayAndAFourRayHeadForEachWayAndDebugArrowsDrawDebugLines()
    {
        var a = Scene(() => Add<Waypoint>("A", "possibleWays", new[] { Point("B", 4), Point("C", -2) }));
        Gizmos.color = Color.green;
        // A's ways lead to B at z 4 and C at z −2. Each way gets five gizmo lines: the ray, at
        // index 0 or 5, stored as start and direction, followed by four head lines.
        a.SendMessage("OnDrawGizmosSelected", null);
        Assert.Equal(10, Gizmos.Lines.Count);
        Assert.Equal((Vector3.zero, new Vector3(0, 0, 4), Color.green), Gizmos.Lines[0]);
        Assert.Equal((Vector3.zero, new Vector3(0, 0, -2), Color.green), Gizmos.Lines[5]);
        // For B the four head lines start at z 2 and are each 0.25 long. Their directions add up
        // to Vector3.back × cos(π/9), about 0.94, so their sideways parts cancel.
        var head = Gizmos.Lines.GetRange(1, 4);
        Assert.All(head, line => Assert.Equal((2, 0.25), (line.from.z, Math.Round(line.direction.magnitude, 4))));
        Near(Vector3.back * (float)Math.Cos(Math.PI / 9), head.Aggregate(Vector3.zero, (sum, line) => sum + line.direction));
        // ForDebug draws its arrow as five debug lines in the given color.
        DrawArrow.ForDebug(Vector3.zero, Vector3.forward, Color.red);
        Assert.Equal(5, Debug.Lines.Count(line => line.color.Equals(Color.red)));
    }

}
