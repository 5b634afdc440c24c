/*
 * Builds the two scenes in code instead of from scene files. Register creates the shared
 * ScriptableObject assets once and registers Menu and Game as builders under the names Program
 * loads. Each builder makes GameObjects with the game's components, fills their serialized fields
 * by name through Engine.Set, and connects their UnityEvents with persistent listeners through
 * UnityEventTools. Settings and Data live in static fields, so both scenes use the same instances,
 * and money or difficulty carry across a scene switch. Templates and panels that must start hidden
 * are deactivated only after everything referring to them is wired.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EZObjectPools;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part of the two scenes: the objects with the game's components, their serialized
/// fields and their events wired as the inspector would, and the assets as blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Created only in Register and read by both builders, so Register must run before any scene is
    /// built.
    /// </summary>
    public static GameSettings Settings;
    public static GameData Data;
    /// <summary>
    /// Used only by the menu builder. They are built once in Register, so reloading the menu reuses
    /// them.
    /// </summary>
    static DifficultiesInfo difficulties;
    static GallerySettings gallery;
    static StoryNotesSettings notes;
    static RuntimeAnimatorController galleryAnimations;

    /// <summary>Creates the shared assets and registers "menu" and "game".</summary>
    public static void Register()
    {
        Settings = ScriptableObject.CreateInstance<GameSettings>();
        Data = ScriptableObject.CreateInstance<GameData>();
        difficulties = ScriptableObject.CreateInstance<DifficultiesInfo>();
        // One description per playable difficulty. COUNT has none and also gets no toggle in Menu.
        difficulties.descriptions = new List<DifficultiesInfo.Description>
        {
            new DifficultiesInfo.Description { difficulty = GameDifficulties.Joy, description = "Joy: any order, a fifth of the reward" },
            new DifficultiesInfo.Description { difficulty = GameDifficulties.Easy, description = "Easy: any order, half the reward" },
            new DifficultiesInfo.Description { difficulty = GameDifficulties.Normal, description = "Normal: exact order, mistakes block the keys" },
            new DifficultiesInfo.Description { difficulty = GameDifficulties.Hard, description = "Hard: exact order, double reward" },
        };
        gallery = ScriptableObject.CreateInstance<GallerySettings>();
        // Three blank clips named scene1 to scene3. The same controller later drives the gallery
        // viewer's Animator.
        galleryAnimations = new RuntimeAnimatorController { animationClips = Assets<AnimationClip>("scene", 3) };
        Engine.Set(gallery, "galleryAnimator", galleryAnimations);
        gallery.SetCosts();
        notes = ScriptableObject.CreateInstance<StoryNotesSettings>();
        // Each text becomes one note element, in this order, before the costs are set.
        notes.notes = new[] { "The house was quiet until the first night came and the doors began to move.", "Nobody answers the phone.", "They only come closer when you look." }
            .Select(text => new StoryNotesSettings.StoryNoteElementData { text = text }).ToList();
        notes.SetCosts();
        SceneManager.Register("menu", Menu);
        SceneManager.Register("game", Game);
    }

    static void Menu()
    {
        // Root of the menu. Every panel, button and label is parented under it.
        var canvas = Node("Menu").transform;
        // Stays at the scene root rather than under the canvas, with isPersistent set to true.
        var ads = Node("AdsManager", null, typeof(AdsManager)).GetComponent<AdsManager>();
        Engine.Set(ads, "isPersistent", true);
        var loading = Node("LoadingScreen", canvas, typeof(LoadingScreen)).GetComponent<LoadingScreen>();
        loading.progressBar = Add<Slider>("Loading", loading.transform);
        loading.gameObject.SetActive(false);
        // Engine.Set takes the target followed by field name and value pairs. Its result is used
        // as that same component.
        var menu = Engine.Set(Node("MenuManager", canvas, typeof(MenuManager)).GetComponent<MenuManager>(), "settings", Settings, "loadingScreen", loading);

        var listener = Node("AudioListener", canvas, typeof(AudioListenerHandler)).GetComponent<AudioListenerHandler>();
        // Both toggles start on through the serialized m_IsOn field, as the inspector would store
        // it.
        var shadows = Engine.Set(Add<Toggle>("Shadows", canvas), "m_IsOn", true);
        var sounds = Engine.Set(Add<Toggle>("Sounds", canvas), "m_IsOn", true);
        // Listeners run in the order given: the setting is stored first, then passed to the menu
        // manager or the audio listener.
        On(shadows.onValueChanged, v => Settings.ShadowsOn = v, v => menu.ShadowsOn = v);
        On(sounds.onValueChanged, v => Settings.SoundsOn = v, v => listener.Volume = v);
        var settingsUI = Node("SettingsUI", canvas, typeof(GameSettingsUIHandler)).GetComponent<GameSettingsUIHandler>();
        Engine.Set(settingsUI, "settings", Settings, "shadowsToggle", shadows, "soundsToggle", sounds);
        Button("NewGame", canvas, menu.StartNewGame);
        var resume = Button("Continue", canvas, menu.LoadGameScene);
        // The settings handler's load ability shows or hides Continue.
        On(Event<bool>(settingsUI, "onLoadAbility"), resume.gameObject.SetActive);
        Button("Quit", canvas, menu.Quit);
        // Created with no click actions, so Open can be attached once the URLButton component
        // exists.
        var site = Button("Site", canvas).gameObject.AddComponent<URLButton>();
        Engine.Set(site, "URL", "https://example.com/night-game");
        UnityEventTools.AddPersistentListener(site.GetComponent<Button>().onClick, site.Open);

        var info = Engine.Set(Node("Difficulty", canvas, typeof(DifficultiesInfoUIHandler)).GetComponent<DifficultiesInfoUIHandler>(),
            "info", difficulties, "descriptionPanel", Label("Description", canvas));
        // On start, the stored difficulty is reset. The toggles below show Joy as on to match.
        On(Node("ResetDifficulty", canvas, typeof(StartEvent)).GetComponent<StartEvent>().onStart, Settings.ResetDifficulty);
        var warning = Label("HardWarning", canvas, "No mercy tonight").gameObject;
        // One entry per enum value, COUNT included. Each entry sets HardWarning active only for
        // Hard and hides it for every other value, so choosing Normal after Hard hides the warning
        // again.
        var dependence = Engine.Set(info.gameObject.AddComponent<DifficultyDependenceHandler>(), "handleEvents",
            Enum.GetValues(typeof(GameDifficulties)).Cast<GameDifficulties>().Select(d => Dependence(d, warning, d == GameDifficulties.Hard)));
        // Hidden until Hard is chosen.
        warning.SetActive(false);
        var toggles = new List<Toggle>();
        foreach (GameDifficulties d in Enum.GetValues(typeof(GameDifficulties)))
        {
            if (d == GameDifficulties.COUNT) continue;
            var toggle = Add<Toggle>(d.ToString(), canvas);
            // Joy starts on and every other difficulty starts off.
            Engine.Set(toggle, "m_IsOn", d == GameDifficulties.Joy);
            var handler = Engine.Set(toggle.gameObject.AddComponent<GameDifficultyUIHandler>(), "handleDifficulty", d);
            // The handler is told first. Then, when this toggle turns on, every other toggle is
            // set off. Those toggles fire with false and switch nothing else, so the toggles act
            // as a radio group. The list is filled as the loop runs, so by the time a player
            // clicks it holds all four.
            On(toggle.onValueChanged, handler.ToggleDifficulty, v => { if (v) toggles.Where(t => t != toggle).ToList().ForEach(t => t.isOn = false); });
            // A difficulty request goes to Settings, then to the description text, then to the
            // warning's dependence handler.
            On(handler.OnRequestDiffiltyChange, Settings.SetDifficulty, info.SetDifficultyDescription, dependence.HandleDependencies);
            toggles.Add(toggle);
        }

        var money = Label("Money", canvas);
        // One money label, bound to the shared Data asset.
        Engine.Set(Node("MoneyUI", canvas, typeof(MoneyUIHandler)).GetComponent<MoneyUIHandler>(), "moneyFields", new[] { money }, "moneyImplementation", Data);
        // Holds the grid item templates. It is deactivated at the end of Menu so the templates
        // never show.
        var prefabs = Node("Prefabs", canvas).transform;
        var galleryUI = Grid<GalleryUIHandler, GalleryGridUIElement>("Gallery", canvas, prefabs, gallery);
        // Preview tints: white for opened items, dark grey for closed ones.
        Engine.Set(galleryUI, "previewColor", Add<RawImage>("GalleryPreview", galleryUI.transform), "openedPreview", Color.white, "closedPreview", new Color(0.2f, 0.2f, 0.2f));
        // Viewer with an Animator and a float setter writing the "Animation" parameter. The
        // selected item's id is passed to the setter, and Screen shows the parameter while the
        // viewer is active.
        var viewer = Node("GalleryViewer", galleryUI.transform, typeof(Animator), typeof(AnimatorFloatSetter));
        viewer.GetComponent<Animator>().runtimeAnimatorController = galleryAnimations;
        var animation = Engine.Set(viewer.GetComponent<AnimatorFloatSetter>(), "floatName", "Animation", "animator", viewer.GetComponent<Animator>());
        On(Event<int>(galleryUI, "onSelectItemID"), animation.SetFloat);
        // viewButton is stored as a GameObject, so its Button is fetched to reach onClick. Viewing
        // first opens the viewer, then repeats the selection actions so the setter receives the id
        // again.
        var view = ((GameObject)Engine.Get(galleryUI, "viewButton")).GetComponent<Button>().onClick;
        UnityEventTools.AddBoolPersistentListener(view, viewer.SetActive, true);
        On(view, galleryUI.RepeatSelectActions);
        Button("GalleryClose", viewer.transform, () => viewer.SetActive(false));
        viewer.SetActive(false);
        // The notes panel uses the same Grid helper as the gallery, with the notes asset as its
        // settings.
        var storyUI = Grid<StoryUIHandler, StoryNotesGridUIElement>("Note", canvas, prefabs, notes);
        Engine.Set(storyUI, "previewTextPlace", Label("NotePreview", storyUI.transform), "previewLockedText", "Locked note");
        var reader = Node("NoteReader", storyUI.transform);
        Engine.Set(storyUI, "storyTextPlace", Label("NoteText", reader.transform));
        Button("NoteClose", reader.transform, () => reader.SetActive(false));
        reader.SetActive(false);
        // The notes panel starts hidden and the gallery starts shown.
        storyUI.gameObject.SetActive(false);
        // Each of these two buttons shows its own panel and hides the other, so at most one of
        // them is open after a click.
        Button("Gallery", canvas, () => galleryUI.gameObject.SetActive(true), () => storyUI.gameObject.SetActive(false));
        Button("Notes", canvas, () => storyUI.gameObject.SetActive(true), () => galleryUI.gameObject.SetActive(false));
        // Buying a note closes the reader, and viewing a note opens it.
        UnityEventTools.AddBoolPersistentListener(((Button)Engine.Get(storyUI, "buyButton")).onClick, reader.SetActive, false);
        UnityEventTools.AddBoolPersistentListener(((GameObject)Engine.Get(storyUI, "viewButton")).GetComponent<Button>().onClick, reader.SetActive, true);

        var welcome = Label("Welcome", canvas, "Welcome! Here are 100 coins for the gallery.").gameObject;
        welcome.SetActive(false);
        var firstStart = Node("FirstStart", canvas, typeof(FirstStartEvents)).GetComponent<FirstStartEvents>();
        // On first start: show the welcome, add 100 coins, then recheck gallery money. The money
        // change must come before the check so the buy state sees the new balance.
        On(Event(firstStart, "onFirstStart"), () => welcome.SetActive(true), () => Data.DeltaMoney(100), galleryUI.CheckMoney);
        prefabs.gameObject.SetActive(false);
    }

    /// <summary>
    /// Builds one dependence entry whose persistent listener sets target active to the given show
    /// value.
    /// </summary>
    static DifficultyDependenceHandler.DependenceEvent Dependence(GameDifficulties d, GameObject target, bool show)
    {
        var e = new DifficultyDependenceHandler.DependenceEvent { handleDif = d, action = new UnityEvent() };
        UnityEventTools.AddBoolPersistentListener(e.action, target.SetActive, show);
        return e;
    }

    /// <summary>
    /// A gallery-like panel: its handler, grid, template, buy and view buttons and cost text; opening
    /// the panel checks the money again.
    /// </summary>
    static THandler Grid<THandler, TElement>(string name, Transform canvas, Transform prefabs, ScriptableObject settings)
        where THandler : MonoBehaviour where TElement : MonoBehaviour
    {
        // The handler's object is named name plus "UI", for example "GalleryUI". The template
        // lives under prefabs and gets an Image and a label for its state and id.
        var ui = Node(name + "UI", canvas).AddComponent<THandler>();
        var panel = ui.transform;
        var template = Node(name + "Item", prefabs, typeof(Image)).AddComponent<TElement>();
        Engine.Set(template, "statePlace", template.GetComponent<Image>(), "idPlace", Label(name + "Label", template.transform));
        // The handler type is generic here, so SelectGridElement is bound by name.
        // Delegate.CreateDelegate throws if the handler has no matching method. The clicked
        // element is the persistent argument.
        UnityEventTools.AddObjectPersistentListener(template.gameObject.AddComponent<Button>().onClick,
            (UnityAction<TElement>)Delegate.CreateDelegate(typeof(UnityAction<TElement>), ui, "SelectGridElement"), template);
        var buy = Button(name + "Buy", panel);
        var view = Button(name + "View", panel).gameObject;
        // The opened and locked grid sprites are blank sprites named "opened" and "locked", so
        // Screen prints those names on grid items.
        Engine.Set(ui, "settings", settings, "gridElementPrefab", template, "gridElementsContainer", Node(name + "Grid", panel).transform,
            "openedGridElement", new Sprite { name = "opened" }, "closedGridElement", new Sprite { name = "locked" },
            "buyButton", buy, "viewButton", view, "currentElementCost", Label(name + "Cost", panel), "moneyImplementation", Data);
        // The grid is created from the handler's awake event. Every time the panel is enabled,
        // money is checked again through EnableEvents.
        On(Event(ui, "onAwakeEvent"), (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), ui, "CreateGrid"));
        On(Event(ui.gameObject.AddComponent<EnableEvents>(), "onEnable"), (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), ui, "CheckMoney"));
        // After a purchase, the buy button hides and the view button shows.
        UnityEventTools.AddBoolPersistentListener(Event(ui, "onBuyElement"), buy.gameObject.SetActive, false);
        UnityEventTools.AddBoolPersistentListener(Event(ui, "onBuyElement"), view.SetActive, true);
        return ui;
    }

    static void Game()
    {
        var canvas = Node("HUD").transform;
        var world = Node("World").transform;
        // GameManager stays at the scene root, outside the HUD and World.
        var gm = Node("GameManager", null, typeof(GameManager)).GetComponent<GameManager>();
        var nav = Node("Navigation", world, typeof(NavigationManager)).GetComponent<NavigationManager>();
        var ui = Engine.Set(Node("GameUI", canvas, typeof(GameUIHandler)).GetComponent<GameUIHandler>(),
            "nightCounter", Label("Night", canvas), "nightReward", Label("Reward", canvas));
        Engine.Set(Node("MoneyUI", canvas, typeof(MoneyUIHandler)).GetComponent<MoneyUIHandler>(), "moneyFields", new[] { Label("Money", canvas) }, "moneyImplementation", Data);
        var finalNight = Label("FinalNight", canvas, "The last night");
        var nightCheck = Node("NightCheck", canvas, typeof(GameNightCheck)).GetComponent<GameNightCheck>();
        On(Event<bool>(nightCheck, "onNightCheck"), finalNight.gameObject.SetActive);

        // Waypoints: hidden warp places (attic, cellar) and the ways into view of the base camera.
        var ways = Node("Waypoints", world).transform;
        // Five places at height 1. Attic and Cellar are warp places.
        var points = new Dictionary<string, Waypoint>();
        foreach (var (name, x, z, warp) in new[] { ("Hall", 0, 12, false), ("Door", 4, 8, false), ("Stairs", -4, 8, false),
            ("Attic", -12, 4, true), ("Cellar", 12, 4, true) })
        {
            points[name] = Engine.Set(Node(name, ways, typeof(Waypoint)).GetComponent<Waypoint>(), "_isWarpPlace", warp);
            points[name].transform.position = new Vector3(x, 1, z);
        }
        // Each waypoint's possible ways, by name. Ways must run after every point exists because
        // it looks them up. Attic leads only to Stairs, Cellar only to Door, and Hall connects
        // Stairs and Door.
        void Ways(string from, params string[] to) => points[from].possibleWays = to.Select(n => points[n]).ToArray();
        Ways("Attic", "Stairs"); Ways("Cellar", "Door");
        Ways("Stairs", "Hall", "Attic"); Ways("Door", "Hall", "Cellar"); Ways("Hall", "Stairs", "Door");
        Engine.Set(nav, "waypointsHierarchyContainer", ways.gameObject);
        Box("Wall", world, new Vector3(0, 1, 11), new Vector3(2, 3, 0.5f));
        // A trigger box at the Hall position that directs toward Door.
        Engine.Set(Box("HallDirection", world, new Vector3(0, 1, 12), new Vector3(2, 2, 2), true).gameObject.AddComponent<DirectionArea>(), "directingTo", points["Door"]);

        // Enemy pools: inactive templates with a sign above each enemy.
        var seducing = ScriptableObject.CreateInstance<SeducingObjectSettings>();
        var pools = Node("EnemyPools", world).transform;
        // Pools hold five ghosts and two dolls.
        var ghosts = Pool("Ghost", pools, nav, seducing, 5);
        var dolls = Pool("Doll", pools, nav, seducing, 2);
        List<GameManager.EnemySet> Set(int ghostCount, int dollCount) => new List<GameManager.EnemySet>
            { new GameManager.EnemySet { type = ghosts, count = ghostCount }, new GameManager.EnemySet { type = dolls, count = dollCount } };
        // Nights 1 to 5 get 3 ghosts each, except night 5 with 4. Dolls are (n-1)/2 in integer
        // division: 0, 0, 1, 1, 2. The night pool sizes of 5 and 2 cover these counts.
        var nights = Enumerable.Range(1, 5).Select(n => new GameManager.NightEnemySettings { night = n, allowedEnemies = Set(n < 5 ? 3 : 4, (n - 1) / 2) }).ToList();
        // Every difficulty, COUNT included, shares the same night list. Rewards are 50 times the
        // night, from 50 to 250, and play starts at night 1.
        Engine.Set(gm, "settings", Settings, "data", Data, "enemyPoolsContainer", pools, "_currentNight", 1,
            "nightDifficultySettings", Enum.GetValues(typeof(GameDifficulties)).Cast<GameDifficulties>()
                .Select(d => new GameManager.NightDifficultySettings { dif = d, settings = nights }),
            "nightRewardSettings", Enumerable.Range(1, 5).Select(n => new GameManager.NightRewardSettings { night = n, reward = 50 * n }));

        // Signs puzzle: manager, keyboard of keys and undo, input slots.
        var prefabs = Node("Prefabs", canvas).transform;
        // Six blank sign sprites named sign1 to sign6.
        var signs = Engine.Set(Node("Signs", world, typeof(SignsManager)).GetComponent<SignsManager>(), "signs", Assets<Sprite>("sign", 6));
        var keyboard = Node("Keyboard", canvas);
        // Slots appear transparent, then turn green or red for a good or bad combination. Tweens
        // last 0.3 seconds.
        var input = Engine.Set(Node("Input", keyboard.transform, typeof(SignsInputFieldUIHandler)).GetComponent<SignsInputFieldUIHandler>(),
            "signsManager", signs, "fieldsContainer", Node("Slots", keyboard.transform).transform, "tweensTime", 0.3f,
            "creationSignColor", new Color(1, 1, 1, 0), "goodCombinationColor", Color.green, "badCombinationColor", Color.red);
        // The slot template has no button, and its sign image stays hidden until a sign is
        // entered.
        var slot = Node("Slot", prefabs).AddComponent<SignUIHandler>();
        Engine.Set(slot, "withButton", false, "spritePlace", Add<Image>("SlotSign", slot.transform));
        slot.spritePlace.gameObject.SetActive(false);
        Engine.Set(input, "fieldPrefab", slot);
        var keys = Engine.Set(Node("Keys", canvas, typeof(SignsKeyboardUIHandler)).GetComponent<SignsKeyboardUIHandler>(),
            "spriteContainer", signs, "keysContainer", keyboard.transform, "blockTimer", Label("BlockTimer", keyboard.transform),
            "keyElementPrefab", Key("Key", prefabs), "undoPrefab", Key("Undo", prefabs));
        // A pressed key goes to the input display first, then to the manager. Undo removes from
        // the manager first, then from the display.
        On(Event<Sprite>(keys, "onElementClicked"), input.InputSign, signs.InputSign);
        On(Event(keys, "onUndoClicked"), signs.RemoveLastSign, input.RemoveLastSign);
        // The manager's result goes to GameManager, then the input slots are cleared.
        On(Event<bool>(signs, "onCombinationResult"), gm.CheckCombinationResult, input.ClearFields);
        // A bad combination makes the keys non-interactable.
        UnityEventTools.AddBoolPersistentListener(Event(signs, "onBadCombinationResult"), keys.SetKeysInteractState, false);

        // Timer, seduce meter and screamer.
        var timerSettings = ScriptableObject.CreateInstance<TimerSettings>();
        var timerUI = Engine.Set(Node("TimerUI", canvas, typeof(TimerUIHandler)).GetComponent<TimerUIHandler>(), "progressBar", Add<Slider>("Time", canvas), "settings", timerSettings);
        var timer = Engine.Set(Node("Timer", world, typeof(TimerManager)).GetComponent<TimerManager>(), "settings", timerSettings);
        On(Event<float>(timer, "onTimeChange"), v => timerUI.ProgressBar = v);
        // When time runs out, the game is over.
        On(Event(timer, "onTimeEnd"), gm.GameOver);
        var cameraObject = Node("Camera", world, typeof(Camera), typeof(TransformSetter), typeof(CameraMaskSetter));
        var camera = cameraObject.GetComponent<Camera>();
        var seduceSettings = ScriptableObject.CreateInstance<SeduceSettings>();
        // The seduce manager checks through the scene camera. Its settings are shared with the
        // meter.
        var seduce = Engine.Set(Node("Seduce", world, typeof(SeduceManager)).GetComponent<SeduceManager>(), "checkingCamera", camera, "settings", seduceSettings);
        var seduceUI = Engine.Set(Node("SeduceUI", canvas, typeof(SeduceUIHandler)).GetComponent<SeduceUIHandler>(), "setting", seduceSettings, "progressBar", Add<Image>("Seduce", canvas));
        On(Event<float>(seduce, "onSeduceChanged"), v => seduceUI.SeduceBar = v);
        On(Event(seduce, "onSeduced"), gm.GameOver);
        var screamer = Node("Screamer", canvas, typeof(DisableOnStart));
        Label("Boo", screamer.transform, "A face in the dark screams at you!");
        On(Event(seduce, "onScreamed"), () => screamer.SetActive(true));
        // Recovering clears the scream, tweens the meter to 0 and hides the screamer, in that
        // order.
        Button("Recover", screamer.transform, () => seduce.IsScreamed = false, () => seduce.TweenSeduceToPercent(0), () => screamer.SetActive(false));

        // Night complete and game over panels, rewarded and interstitial ads.
        var rewarded = Node("Rewarded", world, typeof(RewardedVideoListener)).GetComponent<RewardedVideoListener>();
        var interstitial = Node("Interstitial", world, typeof(InterstitialListener)).GetComponent<InterstitialListener>();
        var complete = Node("NightComplete", canvas, typeof(DisableOnStart));
        Label("Congratulations", complete.transform, "Night complete!");
        // Next starts the following night, then hides the panel.
        var next = Button("Next", complete.transform, gm.NextNight, () => complete.SetActive(false)).gameObject;
        var lastNightMenu = Button("Menu", complete.transform, gm.LoadMenu).gameObject;
        On(Event<bool>(nightCheck, "onNightCheck"), lastNightMenu.SetActive);
        // A second, reversed check on the same object. On the last night Menu shows and Next
        // hides, and on other nights the reverse. Both checks run from onSetNight.
        var notLastNightCheck = Engine.Set(nightCheck.gameObject.AddComponent<GameNightCheck>(), "isReversedBoolResult", true);
        On(Event<bool>(notLastNightCheck, "onNightCheck"), next.SetActive);
        var doubleReward = Button("DoubleReward", complete.transform, rewarded.ShowAndSubscribe);
        // The double reward button hides once clicked. It is interactable only while a video can
        // load, and a finished video pays the reward again.
        UnityEventTools.AddBoolPersistentListener(doubleReward.onClick, doubleReward.gameObject.SetActive, false);
        On(Event<bool>(rewarded, "onVideoLoadAbility"), v => doubleReward.interactable = v);
        On(Event(rewarded, "onVideoFinished"), gm.AddReward);
        // On night complete: pay the reward, stop the timer, show the panel, and show the double
        // reward button again.
        On(Event(gm, "onNightComplete"), gm.AddReward, () => timer.SetTimerState(false), () => complete.SetActive(true), () => doubleReward.gameObject.SetActive(true));
        var gameOver = Node("GameOver", canvas, typeof(DisableOnStart));
        Label("Caught", gameOver.transform, "They got you.");
        Button("Retry", gameOver.transform, interstitial.ShowAndSubscribe);
        Button("Menu", gameOver.transform, gm.LoadMenu);
        // After the interstitial closes: restart the night, hide the panel, clear the seduced
        // state and empty the meter.
        On(Event(interstitial, "onAdsClosed"), gm.RestartCurrentNight, () => gameOver.SetActive(false), () => seduce.IsSeduced = false, () => seduce.TweenSeduceToPercent(0));
        On(Event(gm, "onGameOver"), () => timer.SetTimerState(false), () => gameOver.SetActive(true));
        Node("StartupDisabler", null, typeof(StartupDisabler));

        // Camera points: the base and two rooms with a scare area around each.
        var scare = Node("ScareManager", world, typeof(ScareManager)).GetComponent<ScareManager>();
        var counter = Engine.Set(Node("ScareCounter", canvas, typeof(ScareCounterUIHandler)).GetComponent<ScareCounterUIHandler>(), "label", Label("ScareCount", canvas));
        var scareButton = Button("Scare", canvas, scare.ScareActiveArea);
        // The scare button shows only in an active scare area and is interactable only while a
        // scare is available.
        On(Event<bool>(scare, "onScareArea"), scareButton.gameObject.SetActive);
        On(Event<bool>(scare, "onAvailableScare"), v => scareButton.interactable = v);
        On(Event<int>(scare, "onScareAreaUseCountSet"), counter.UpdateCounter);
        scareButton.gameObject.SetActive(false);
        // The base stands at the origin. The two room views are at x 12 and -12, each with a
        // trigger area of 8 by 4 by 8 centred at z 3. Only the attic area is endless.
        var basePoint = Node("Base", world, typeof(CameraPoint)).GetComponent<CameraPoint>();
        basePoint.transform.position = new Vector3(0, 1, 0);
        var areas = new List<ScareArea>();
        // The base is paired with no area, so clicking its camera button clears the active scare
        // area.
        var cameraPoints = new List<(CameraPoint, ScareArea)> { (basePoint, null) };
        foreach (var (name, x, endless) in new[] { ("CellarView", 12, false), ("AtticView", -12, true) })
        {
            var point = Node(name, world, typeof(CameraPoint)).GetComponent<CameraPoint>();
            point.transform.position = new Vector3(x, 1, 0);
            var area = Box(name + "Area", world, new Vector3(x, 1, 3), new Vector3(8, 4, 8), true).gameObject.AddComponent<ScareArea>();
            Engine.Set(area, "_isEndless", endless);
            On(Event<int>(area, "onUseCountChange"), counter.UpdateCounter);
            areas.Add(area);
            cameraPoints.Add((point, area));
        }
        Engine.Set(scare, "areas", areas);
        Engine.Set(gm, "baseCameraPoint", basePoint);
        // GameManager reports whether the camera is at the base, and the keyboard is shown only
        // there.
        On(Event<bool>(gm, "isBaseResult"), keyboard.SetActive);
        var mover = cameraObject.GetComponent<TransformSetter>();
        // Cam0 is the base, Cam1 the cellar view and Cam2 the attic view. Each click moves the
        // camera, tells GameManager, sets the mask, then sets or clears the scare area.
        for (int i = 0; i < cameraPoints.Count; i++)
        {
            var (point, area) = cameraPoints[i];
            var click = Button("Cam" + i, canvas).onClick;
            UnityEventTools.AddObjectPersistentListener(click, mover.SetTransformByAnother, point.transform);
            UnityEventTools.AddObjectPersistentListener(click, gm.OnWarpToPoint, point);
            UnityEventTools.AddObjectPersistentListener(click, cameraObject.GetComponent<CameraMaskSetter>().SetCameraMask, camera);
            if (area == null) UnityEventTools.AddPersistentListener(click, scare.ClearActiveScareArea);
            else UnityEventTools.AddObjectPersistentListener(click, scare.SetActiveScareArea, area);
        }
        // The camera starts at the base point.
        mover.SetTransformByAnother(basePoint.transform);

        // The night loop.
        On(Event<GameDifficulties>(gm, "onSetDifficulty"), Settings.SetDifficulty, signs.SetCheckMode);
        // On each night, in order: update the counter, run both night checks, store LastNight, set
        // enemies, then start the timer.
        On(Event<int>(gm, "onSetNight"), ui.UpdateNightCounter, nightCheck.CheckNight, notLastNightCheck.CheckNight, n => Settings.LastNight = n, n => gm.SetEnemies(), n => timer.SetTimerState(true));
        On(Event<int>(gm, "onSetReward"), ui.UpdateNightReward);
        // New enemies go to sign handlers, navigation and the seduce search.
        On(Event<Enemy[]>(gm, "onSetEnemies"), gm.SetSignHandlers, nav.SetNewWalkableElements, seduce.SearchNewSeducersInArray);
        On(Event<SignEnemyHandler[]>(gm, "onSetEnemySigns"), signs.SetEnemySigns);
        // Pause sets the time scale to 0 and Resume sets it back to 1.
        Button("Pause", canvas, () => gm.SetTimeScale(0));
        Button("Resume", canvas, () => gm.SetTimeScale(1));
        prefabs.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each pool's template is an inactive enemy child. Scaring the enemy warps it to a random
    /// waypoint, and its sign renderer starts disabled.
    /// </summary>
    static EZObjectPool Pool(string name, Transform parent, NavigationManager nav, SeducingObjectSettings seducing, int size)
    {
        var pool = Node(name + "Pool", parent, typeof(EZObjectPool)).GetComponent<EZObjectPool>();
        var enemy = Node(name, pool.transform, typeof(Enemy), typeof(SeducingObject), typeof(BoxCollider), typeof(Renderer));
        Engine.Set(enemy.GetComponent<Enemy>(), "speed", 1.5f);
        enemy.GetComponent<SeducingObject>().settings = seducing;
        UnityEventTools.AddObjectPersistentListener(Event(enemy.GetComponent<Enemy>(), "onScare"), nav.WarpObjectToRandomWaypoint, enemy);
        var sign = Node("Sign", enemy.transform, typeof(SignEnemyHandler), typeof(SpriteRenderer));
        sign.GetComponent<SignEnemyHandler>().spriteRenderer = sign.GetComponent<SpriteRenderer>();
        sign.GetComponent<SpriteRenderer>().enabled = false;
        enemy.SetActive(false);
        pool.Template = enemy;
        pool.PoolSize = size;
        return pool;
    }

    static SignUIHandler Key(string name, Transform parent)
    {
        // Keys and Undo share this shape: an Image for the sprite and a Button, both linked to the
        // handler.
        var key = Node(name, parent, typeof(Image), typeof(Button), typeof(SignUIHandler)).GetComponent<SignUIHandler>();
        key.spritePlace = key.GetComponent<Image>();
        key.button = key.GetComponent<Button>();
        return key;
    }

    static BoxCollider Box(string name, Transform parent, Vector3 position, Vector3 size, bool trigger = false)
    {
        var box = Node(name, parent, typeof(BoxCollider)).GetComponent<BoxCollider>();
        box.transform.position = position;
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Names run from prefix1 to prefix plus count: ("sign", 6) gives sign1 to sign6.
    /// </summary>
    static T[] Assets<T>(string prefix, int count) where T : UnityEngine.Object, new() =>
        Enumerable.Range(1, count).Select(i => new T { name = prefix + i }).ToArray();

    static GameObject Node(string name, Transform parent = null, params Type[] components)
    {
        var node = new GameObject(name, components);
        // A null parent leaves the node at the scene root. false keeps the local transform
        // unchanged on reparenting.
        if (parent != null) node.transform.SetParent(parent, false);
        return node;
    }

    static T Add<T>(string name, Transform parent) where T : Component => Node(name, parent, typeof(T)).GetComponent<T>();

    /// <summary>
    /// The default empty text keeps a label off the screen until it is given text.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Click actions are added in the order given and run in that order.
    /// </summary>
    static Button Button(string name, Transform parent, params UnityAction[] onClick)
    {
        var button = Add<Button>(name, parent);
        On(button.onClick, onClick);
        return button;
    }

    /// <summary>
    /// Reads an event field by name. A field of another type fails the cast.
    /// </summary>
    static UnityEvent Event(object component, string field) => (UnityEvent)Engine.Get(component, field);
    static UnityEvent<T> Event<T>(object component, string field) => (UnityEvent<T>)Engine.Get(component, field);

    static void On(UnityEvent unityEvent, params UnityAction[] calls)
    {
        // Persistent listeners, as the inspector stores them, run in the order they were added.
        foreach (var call in calls) UnityEventTools.AddPersistentListener(unityEvent, call);
    }

    static void On<T>(UnityEvent<T> unityEvent, params UnityAction<T>[] calls)
    {
        foreach (var call in calls) UnityEventTools.AddPersistentListener(unityEvent, call);
    }
}
