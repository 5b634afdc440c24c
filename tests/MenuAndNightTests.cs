/*
 * Plays through the menu and game scenes with Player clicks and toggles, and checks the text
 * Player.Screen renders, along with PlayerPrefs and Scenes.Settings. Menu registers the scenes and
 * loads the menu. Game then picks a difficulty, starts a new game and waits 0.5 s for loading.
 * Player.Click returns null on success and "… is disabled" when the button is disabled, which
 * Enter and several asserts check. Money, the night and purchases go to PlayerPrefs, so tests set
 * a pref before loading a scene and read it again after a reload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MenuAndNightTests : TestBase
{
    /// <summary>
    /// Registers the scenes before loading the menu by name, then runs one frame so the menu has
    /// started before the screen is read.
    /// </summary>
    static void Menu()
    {
        Scenes.Register();
        SceneManager.LoadScene("menu");
        Engine.Frame();
    }

    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>
    /// Joy is the menu's default selection, so it is the only difficulty that needs no toggle. The
    /// 0.5 s run lets the game scene finish loading.
    /// </summary>
    static void Game(GameDifficulties d)
    {
        Menu();
        if (d != GameDifficulties.Joy) Player.Toggle(d.ToString());
        Player.Click("NewGame");
        Engine.Run(0.5f);
    }

    static bool Shows(string text) => Player.Screen().Contains(text);

    /// <summary>The key numbers of the enemies' signs, in the win combination's order.</summary>
    static int[] Signs() => Regex.Matches(Player.Screen(), @"(?m)^Sign: sign(\d)").Select(m => int.Parse(m.Groups[1].Value)).ToArray();

    static void Enter(IEnumerable<int> keys)
    {
        // Click returns null only when the key was accepted. Each key must therefore be enabled at
        // that moment.
        foreach (int k in keys) Assert.Null(Player.Click("Key", k));
    }

    /// <summary>
    /// Reads the input handler's inputFields list by name and returns slot i's image, whose sprite
    /// and color show the entered sign and its result.
    /// </summary>
    static Image Slot(int i) => ((List<SignUIHandler>)Engine.Get(Object.FindObjectOfType<SignsInputFieldUIHandler>(), "inputFields"))[i].spritePlace;

    /// <summary>
    /// Compares only red, green and blue, so the slot's alpha cannot fail the check.
    /// </summary>
    static void Rgb(Color expected, Color actual) => Assert.True(expected.r == actual.r && expected.g == actual.g && expected.b == actual.b, actual.ToString());

    [Fact]
    public void Settings_TogglesShowSavedValuesAndFlipsSaveQualityAndVolume()
    {
        // With shadowsOn saved as 1, the menu shows shadows on and sounds off at volume 0. Quality
        // follows shadows: 2 when on, 1 when off.
        PlayerPrefs.SetInt("shadowsOn", 1);
        Menu();
        Assert.Contains("Shadows: on", Player.Screen());
        Assert.Contains("Sounds: off", Player.Screen());
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Player.Toggle("Shadows");
        Assert.False(Scenes.Settings.ShadowsOn);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        // Each sounds toggle writes soundsOn and sets AudioListener.volume to 1 or 0.
        Player.Toggle("Sounds");
        Assert.True(Scenes.Settings.SoundsOn);
        Player.Toggle("Sounds");
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(0, PlayerPrefs.GetInt("soundsOn"));
        Player.Toggle("Sounds");
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void Difficulty_ToggleOnSetsDifficultyDescriptionAndDependence()
    {
        Menu();
        Assert.Contains("Description: \"Joy: any order", Player.Screen());
        // Turning Hard on sets the difficulty and description, shows HardWarning and turns Joy
        // off. Turning Normal on hides the warning again.
        Player.Toggle("Hard");
        Assert.Equal(GameDifficulties.Hard, Scenes.Settings.difficulty);
        Assert.Contains("Description: \"Hard: exact order, double reward\"", Player.Screen());
        Assert.True(Shows("HardWarning") && Shows("Joy: off"));
        Player.Toggle("Normal");
        Assert.Equal(GameDifficulties.Normal, Scenes.Settings.difficulty);
        Assert.Contains("Description: \"Normal: exact order", Player.Screen());
        Assert.False(Shows("HardWarning") || Shows("Hard: on"));
        Player.Click("NewGame");
        Engine.Run(0.5f);
        // Back in the menu after a new game, exactly one toggle is on, and it is Joy. A Joy game
        // then pays +10 for night 1.
        Load("menu");
        Assert.Single(Regex.Matches(Player.Screen(), ": on"));
        Assert.True(Shows("Joy: on") && Shows("Description: \"Joy: any order"));
        Player.Click("NewGame");
        Engine.Run(0.5f);
        Assert.Contains("Reward: \"+10\"", Player.Screen());
    }

    [Fact]
    public void Difficulty_ToggleTurnedOffDoesNothing()
    {
        Menu();
        // The second toggle only turns Easy off on screen; the difficulty and description stay
        // Easy.
        Player.Toggle("Easy");
        Player.Toggle("Easy");
        Assert.Contains("Easy: off", Player.Screen());
        Assert.Equal(GameDifficulties.Easy, Scenes.Settings.difficulty);
        Assert.Contains("Description: \"Easy:", Player.Screen());
    }

    [Fact]
    public void NewGame_SavesNightOneAndDifficultyAndLoadsGameWithLoadingBar()
    {
        // The saved night 4 is replaced by 1 as soon as New Game is clicked. The bar reads 0.3
        // right after the click and 0.6 one frame later.
        PlayerPrefs.SetInt("lastNight", 4);
        Menu();
        Player.Toggle("Hard");
        Player.Click("NewGame");
        Assert.Equal(1, Scenes.Settings.LastNight);
        Assert.Equal(GameDifficulties.Hard, Scenes.Settings.LastDif);
        Assert.Contains("Loading: 0.3/1", Player.Screen());
        Engine.Frame();
        Assert.Contains("Loading: 0.6/1", Player.Screen());
        Engine.Run(0.5f);
        Assert.Equal("game", SceneManager.GetActiveScene().name);
        Assert.Contains("Night: \"Night 1\"", Player.Screen());
        Assert.False(Scenes.Settings.LoadedFromMenu);
    }

    [Fact]
    public void Continue_ShownOnlyWithProgressPastNightOneAndResumesIt()
    {
        // Continue is hidden without saved progress. With lastNight 2 saved, a reload shows it,
        // and clicking it resumes night 2.
        Menu();
        Assert.False(Shows("Continue"));
        PlayerPrefs.SetInt("lastNight", 2);
        Load("menu");
        Assert.Null(Player.Click("Continue"));
        Engine.Run(0.5f);
        Assert.Contains("Night: \"Night 2\"", Player.Screen());
    }

    [Fact]
    public void Quit_EndsTheProgram()
    {
        Menu();
        bool quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        // The handler is removed in finally, even if the click throws.
        try { Player.Click("Quit"); }
        finally { Application.quitting -= onQuit; }
        Assert.True(quit);
    }

    [Fact]
    public void Gallery_GridSelectsFirstAndBuyingOpensSavesAndTakesCost()
    {
        // The first start gives 100 coins, so item 1 bought for 50 leaves 50. The item is saved as
        // galleryItem0 = 1, View replaces Buy, and the preview image turns white.
        Menu();
        Assert.Equal(new[] { "1", "2", "3" }, Regex.Matches(Player.Screen(), "GalleryLabel: \"(\\d)\"").Select(m => m.Groups[1].Value));
        Assert.Contains("GalleryCost: \"50\"", Player.Screen());
        Assert.Null(Player.Click("GalleryBuy"));
        Assert.Contains("Money: \"50\"", Player.Screen());
        Assert.Contains("GalleryItem: [button] opened", Player.Screen());
        Assert.True(Shows("GalleryView") && !Shows("GalleryBuy"));
        Assert.Equal(1, PlayerPrefs.GetInt("galleryItem0"));
        Assert.Equal(Color.white, Object.FindObjectOfType<RawImage>().color);
        // Item 2 costs 100, more than the 50 left, so its Buy is disabled. The opened item and the
        // balance survive a reload of the menu.
        Player.Click("GalleryItem", 2);
        Assert.Contains("GalleryCost: \"100\"", Player.Screen());
        Assert.Equal("GalleryBuy is disabled", Player.Click("GalleryBuy"));
        Load("menu");
        Assert.Contains("GalleryItem: [button] opened", Player.Screen());
        Assert.Contains("Money: \"50\"", Player.Screen());
    }

    [Fact]
    public void Gallery_TooLittleMoneyDisablesBuyUntilCheckMoney()
    {
        // With firstStartmenu already set there are no welcome coins, so the balance is 0 and Buy
        // is disabled. DeltaMoney alone leaves Buy disabled; only CheckMoney enables it.
        PlayerPrefs.SetInt("firstStartmenu", 1);
        Menu();
        var ui = Object.FindObjectOfType<GalleryUIHandler>();
        Assert.Equal("GalleryBuy is disabled", Player.Click("GalleryBuy"));
        Scenes.Data.DeltaMoney(100);
        Assert.Contains("GalleryBuy: [button, disabled]", Player.Screen());
        ui.CheckMoney();
        Assert.Contains("GalleryBuy: [button]", Player.Screen());
        Player.Click("GalleryItem", 2);
        Player.Click("GalleryBuy");
        Assert.Null(Player.Click("GalleryView"));
        Assert.Contains("GalleryViewer: Animation=1", Player.Screen());
        Player.Click("GalleryClose");
        Assert.False(Shows("GalleryViewer"));
    }

    [Fact]
    public void Notes_LockedPreviewThenBuyingShowsCutPreviewAndFullText()
    {
        PlayerPrefs.SetInt("firstStartmenu", 1);
        PlayerPrefs.SetInt("playerMoney", 100);
        Menu();
        Player.Click("GalleryItem", 2);
        Player.Click("GalleryBuy");
        // Gallery item 2 takes all 100 coins, so Note Buy is disabled. After 150 is added, the
        // test switches to Gallery and back before reading the notes.
        Assert.False(Shows("NotePreview"));
        Player.Click("Notes");
        Assert.Contains("NoteBuy: [button, disabled]", Player.Screen());
        Assert.Equal("NoteBuy is disabled", Player.Click("NoteBuy"));
        Assert.Contains("Money: \"0\"", Player.Screen());
        Scenes.Data.DeltaMoney(150);
        Player.Click("Gallery");
        Player.Click("Notes");
        Assert.Contains("NotePreview: \"Locked note #1\"", Player.Screen());
        Player.Click("NoteBuy");
        Assert.Contains("NotePreview: \"The house was quiet until the ...\"", Player.Screen());
        Assert.Equal(1, PlayerPrefs.GetInt("note0"));
        Player.Click("NoteItem", 2);
        Assert.Contains("NotePreview: \"Locked note #2\"", Player.Screen());
        Assert.Contains("NoteCost: \"100\"", Player.Screen());
        // Buying note 2 for 100 leaves 0, so note 1 cost 50 (150 − 50 − 100 = 0). The preview adds
        // "..." even to note 2's short text, and NoteView shows the text whole.
        Player.Click("NoteBuy");
        Assert.Contains("NotePreview: \"Nobody answers the phone....\"", Player.Screen());
        Assert.Contains("Money: \"0\"", Player.Screen());
        Player.Click("NoteView");
        Assert.Contains("NoteText: \"Nobody answers the phone.\"", Player.Screen());
        Player.Click("NoteItem", 1);
        Assert.Contains("NotePreview: \"The house was quiet until the ...\"", Player.Screen());
    }

    [Fact]
    public void Money_SavedBalanceShownAndDeltaUpdatesEveryTextAndPrefs()
    {
        // The saved 40 plus the menu's 100 first-start coins give 140. DeltaMoney updates the
        // shown text and playerMoney together.
        PlayerPrefs.SetInt("playerMoney", 40);
        Game(GameDifficulties.Joy);
        Assert.Contains("Money: \"140\"", Player.Screen());
        Scenes.Data.DeltaMoney(-30);
        Assert.Contains("Money: \"110\"", Player.Screen());
        Assert.Equal(110, PlayerPrefs.GetInt("playerMoney"));
        Load("menu");
        Assert.Contains("Money: \"110\"", Player.Screen());
        Scenes.Data.DeltaMoney(5);
        Assert.Contains("Money: \"115\"", Player.Screen());
    }

    [Fact]
    public void FirstStart_WelcomeAndCoinsOnlyOnTheMenusFirstStart()
    {
        // Welcome and the 100 coins come only while firstStartmenu is unset. The second load shows
        // no welcome and pays nothing more.
        Menu();
        Assert.True(Shows("Welcome") && Shows("Money: \"100\""));
        Assert.Equal(1, PlayerPrefs.GetInt("firstStartmenu"));
        Load("menu");
        Assert.False(Shows("Welcome"));
        Assert.Contains("Money: \"100\"", Player.Screen());
    }

    [Fact]
    public void Link_SiteOpensItsAddress()
    {
        Menu();
        var old = Console.Out;
        var log = new StringWriter();
        // Captures console output to see what the Site button opens; the old writer is restored in
        // finally.
        Console.SetOut(log);
        try { Player.Click("Site"); }
        finally { Console.SetOut(old); }
        Assert.Contains("Open URL: https://example.com/night-game", log.ToString());
    }

    [Fact]
    public void NightStart_ReleaseBuildResumesSavedNightAndDifficulty()
    {
        PlayerPrefs.SetInt("lastNight", 5);
        PlayerPrefs.SetInt("lastDif", (int)GameDifficulties.Hard);
        Debug.isDebugBuild = false;
        Scenes.Register();
        // A release build starts from the saved night 5 and Hard. Hard pays 100 per night (+100,
        // +200, +500 on nights 1, 2 and 5), and night 5 shows the final-night text.
        Load("game");
        Assert.Equal(5, Object.FindObjectOfType<GameManager>().CurrentNight);
        Assert.Equal(GameDifficulties.Hard, Scenes.Settings.difficulty);
        Assert.Contains("Night: \"Night 5\"", Player.Screen());
        Assert.Contains("Reward: \"+500\"", Player.Screen());
        Assert.Contains("FinalNight: \"The last night\"", Player.Screen());
    }

    [Fact]
    public void NightStart_DebugBuildUsesInspectorNightAndScalesRewardByDifficulty()
    {
        PlayerPrefs.SetInt("lastNight", 5);
        // In a debug build the saved night 5 is ignored and night 1 is played. The pairs give the
        // night 1 reward for each difficulty, and Scenes.Register runs each time before the
        // difficulty is set.
        foreach (var (d, reward) in new[] { (GameDifficulties.Easy, 25), (GameDifficulties.Normal, 50), (GameDifficulties.Hard, 100), (GameDifficulties.Joy, 10) })
        {
            Scenes.Register();
            Scenes.Settings.difficulty = d;
            Load("game");
            Assert.Contains("Night: \"Night 1\"", Player.Screen());
            Assert.Contains("Reward: \"+" + reward + "\"", Player.Screen());
            Assert.False(Shows("FinalNight"));
        }
    }

    [Fact]
    public void Enemies_EachNightTakesItsSetsPutsLastAwayAndHandsThemOn()
    {
        Game(GameDifficulties.Normal);
        var gm = Object.FindObjectOfType<GameManager>();
        Assert.Equal(3, Object.FindObjectsOfType<Enemy>().Length);
        Assert.Equal(3, Signs().Length);
        // Two NextNight calls reach night 3, which has three Ghosts and a Doll. The seducer list
        // must hold the same enemies in FindObjectsOfType order, and the walkable list must hold
        // four elements.
        gm.NextNight();
        gm.NextNight();
        var enemies = Object.FindObjectsOfType<Enemy>();
        Assert.Equal(new[] { "Ghost", "Ghost", "Ghost", "Doll" }, enemies.Select(e => e.name.Replace("(Clone)", "")));
        Assert.Equal(3, Signs().Length);
        var seducers = (List<SeducingObject>)Engine.Get(Object.FindObjectOfType<SeduceManager>(), "seducers");
        Assert.Equal(enemies.Select(e => e.GetComponent<SeducingObject>()), seducers);
        Assert.Equal(4, ((System.Collections.IList)Engine.Get(Object.FindObjectOfType<NavigationManager>(), "walkableElements")).Count);
    }

    [Fact]
    public void Signs_KeysFillAndUndoSlotsAndTheRightOrderWins()
    {
        Game(GameDifficulties.Normal);
        // Six sign keys are shown, and the night's three signs differ from each other.
        Assert.Equal(6, Regex.Matches(Player.Screen(), @"Key: \[button\] sign\d").Count);
        Assert.True(Shows("Undo: [button]"));
        var signs = Signs();
        Assert.Equal(3, signs.Distinct().Count());
        Enter(signs.Take(2));
        Assert.Equal(2, Regex.Matches(Player.Screen(), "SlotSign").Count);
        // Undo after two signs leaves only the first. Entering the other two completes the
        // combination, and slot 1 turns green within 0.4 s.
        Player.Click("Undo");
        Engine.Run(0.5f);
        Assert.Contains("SlotSign: sign" + signs[0], Player.Screen());
        Assert.Single(Regex.Matches(Player.Screen(), "SlotSign"));
        Enter(signs.Skip(1));
        Engine.Run(0.4f);
        Rgb(Color.green, Slot(1).color);
        Assert.True(Shows("Night complete!"));
    }

    [Fact]
    public void Signs_EasyAcceptsAnyOrder()
    {
        Game(GameDifficulties.Easy);
        var signs = Signs();
        // Picks the first key from 1 to 6 that is not in the combination. After three presses of
        // it and then signs[2] out of order, the slots show signs[2] and slot 0 is white.
        int wrong = Enumerable.Range(1, 6).First(k => !signs.Contains(k));
        Enter(new[] { wrong, wrong, wrong, signs[2] });
        Engine.Run(1);
        Assert.Contains("SlotSign: sign" + signs[2], Player.Screen());
        Rgb(Color.white, Slot(0).color);
        Enter(signs.Take(2));
        Assert.True(Shows("Night complete!"));
    }

    [Fact]
    public void Signs_WrongOrderOnNormalBlocksKeysWithCountdown()
    {
        Game(GameDifficulties.Normal);
        var signs = Signs();
        // Reverse returns a new sequence, so signs keeps its order for the later Enter.
        Enter(signs.Reverse());
        Assert.False(Shows("Night complete!"));
        // A wrong order disables every key and Undo and starts a countdown at 3. Slot 0 is red by
        // 0.4 s, the timer reads 2 at 1.4 s, and by 4.1 s it is gone and the keys work again.
        Assert.Equal("Key is disabled", Player.Click("Key", 1));
        Assert.Equal("Undo is disabled", Player.Click("Undo"));
        Assert.Contains("BlockTimer: \"3\"", Player.Screen());
        Engine.Run(0.4f);
        Rgb(Color.red, Slot(0).color);
        Engine.Run(1);
        Assert.Contains("BlockTimer: \"2\"", Player.Screen());
        Engine.Run(2.7f);
        Assert.DoesNotContain("BlockTimer", Player.Screen());
        Assert.Contains("Key: [button] sign1", Player.Screen());
        Enter(signs);
        Assert.True(Shows("Night complete!"));
    }

    [Fact]
    public void Signs_FullInputFieldIgnoresFurtherSigns()
    {
        Game(GameDifficulties.Joy);
        var input = Object.FindObjectOfType<SignsInputFieldUIHandler>();
        var sprites = Object.FindObjectOfType<SignsManager>().Signs;
        // Signs go straight to the handler, bypassing the keys. The fourth is ignored, so the
        // slots hold sign1 to sign3.
        for (int i = 0; i < 4; i++) input.InputSign(sprites[i]);
        Assert.Equal(new[] { "sign1", "sign2", "sign3" }, Enumerable.Range(0, 3).Select(i => Slot(i).sprite.name));
    }

    [Fact]
    public void NightEnd_RightCombinationPaysRewardAndNextStartsTheNextNight()
    {
        Game(GameDifficulties.Hard);
        Assert.False(Shows("Night complete!"));
        Enter(Signs());
        // Hard pays 100 for night 1 on top of the 100 first-start coins, which gives 200.
        Assert.Contains("Money: \"200\"", Player.Screen());
        Assert.Contains("Congratulations: \"Night complete!\"", Player.Screen());
        Assert.Null(Player.Click("Next"));
        Assert.False(Shows("Night complete!"));
        Assert.Contains("Night: \"Night 2\"", Player.Screen());
        Assert.Contains("Reward: \"+200\"", Player.Screen());
        Assert.Equal(2, Scenes.Settings.LastNight);
        Assert.Equal(3, Signs().Length);
        // Three NextNight calls after night 2 reach night 5. Winning it shows no Next button, and
        // Menu returns to the menu scene.
        for (int night = 2; night < 5; night++) Object.FindObjectOfType<GameManager>().NextNight();
        Enter(Signs());
        Assert.True(Shows("Night complete!") && !Shows("Next"));
        Assert.Null(Player.Click("Menu"));
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void NightEnd_GameOverRetryRestartsTheNightAndMenuGoesBack()
    {
        Game(GameDifficulties.Normal);
        Enter(Signs());
        Player.Click("Next");
        // After winning night 1, 150 s of night 2 end in the caught message.
        Engine.Run(150);
        Assert.Contains("Caught: \"They got you.\"", Player.Screen());
        // Retry restarts night 2. After it runs out again, Menu goes back, and Continue shows
        // because night 2 was saved.
        Assert.Null(Player.Click("Retry"));
        Assert.False(Shows("They got you."));
        Assert.Contains("Night: \"Night 2\"", Player.Screen());
        Engine.Run(150);
        Assert.Null(Player.Click("Menu"));
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
        Assert.True(Shows("Continue"));
    }
}
