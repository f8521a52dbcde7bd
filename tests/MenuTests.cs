/*
 * Builds small menu scenes as a scene load would: the root stays inactive while objects are added
 * and their fields set, then Show activates it so components wake with those fields in place.
 * Tests then press buttons, keys and pointer moves through the Host and read the results on
 * screen, in saved preferences, in recorded vibrations, opened pages and analytics hits, or in the
 * active scene. NewScene replaces root, so tests that load another scene call it again before
 * adding objects. Some tests restart or reload to check that saved values come back.
 */
using System;
using System.Linq;
using Altevel;
using Example;
using TALVANIX;
using TALVANIX.Gui_2;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests;

/// Menu objects built as a scene load would (root inactive, fields set, then activated) and driven as the user would.
public class MenuTests : WorldTest
{
    /// <summary>
    /// Prefix of the store pages the expected opened addresses are built from.
    /// </summary>
    const string Store = "https://play.google.com/store/apps/";
    /// <summary>
    /// Parent of every object Add creates unless another parent is given; replaced by each
    /// NewScene.
    /// </summary>
    GameObject root;

    public MenuTests() { NewScene(); }

    void NewScene() { root = new GameObject("Scene"); root.SetActive(false); }
    GameObject Add(string name, GameObject parent = null, params Type[] types)
    {
        var go = new GameObject(name, typeof(RectTransform));
        // false keeps local values, so each UI object starts at its default place under the
        // parent.
        go.transform.SetParent((parent ?? root).transform, false);
        foreach (var t in types) go.AddComponent(t);
        return go;
    }
    /// <summary>
    /// T is added after the extra types, so components T depends on already exist when it is added.
    /// </summary>
    T Add<T>(string name = "", GameObject parent = null, params Type[] more) where T : Component { return Add(name, parent, more.Append(typeof(T)).ToArray()).GetComponent<T>(); }
    /// <summary>
    /// One frame after activation lets start-up code run before assertions.
    /// </summary>
    void Show() { root.SetActive(true); Host.Step(); }
    static string TextOf(Component c) { return c.GetComponent<Text>().text; }
    /// <summary>
    /// Key down for one frame and up for the next, so both key-down and key-up checks can see it.
    /// </summary>
    static void Press(KeyCode key) { Host.SetKey(key, true); Host.Step(); Host.SetKey(key, false); Host.Step(); }
    static string ActiveScene() { return SceneManager.GetActiveScene().name; }
    static Sprite NewSprite() { return Sprite.Create(null, default, default); }
    static LeanPhrase Phrase(string name, string language, string text, Object asset = null)
    {
        var phrase = new LeanPhrase { Name = name };
        (phrase.AddTranslation(language).Text, phrase.Translations[0].Object) = (text, asset);
        return phrase;
    }

    [Fact]
    public void LanguageButtonCyclesAndLocalizedTextsFollow()
    {
        Sprite en = NewSprite(), ru = NewSprite(), fallback = NewSprite();
        var voice = new AudioClip();
        var phrases = Add<Localization>().Phrases;
        // Flag has only an English sprite and Voice only a Russian clip.
        phrases.AddRange(new[] { Phrase("Play", "English", "Play"), Phrase("Flag", "English", null, en), Phrase("Voice", "Russian", null, voice) });
        phrases[0].AddTranslation("Russian").Text = "Играть";
        var (text, image, sprite, audio) = (Add<LeanLocalizedText>(), Add<LeanLocalizedImage>(), Add<LeanLocalizedSpriteRenderer>(), Add<LeanLocalizedAudioSource>());
        (text.PhraseName, image.PhraseName, sprite.PhraseName, audio.PhraseName) = ("Play", "Flag", "Flag", "Voice");
        (image.AllowFallback, image.FallbackSprite) = (true, fallback);
        // The value the two text matchers below read under the key "Rank".
        LevelDataTransferer.Push("Rank", "Play");
        var (formatted, localized) = (Add<GuiDataTextMather>(), Add<GuiDataTextMather>());
        (formatted.Key, formatted.GetComponent<Text>().text, localized.Key, localized.IsNeedToLocalize) = ("Rank", "Rank: {0}", "Rank", true);
        var select = Add<GuiSelectLocalization>();
        select.Ico = Add<Image>("Ico", select.gameObject);
        foreach (var (language, flag) in new[] { ("English", en), ("Russian", ru) })
            select.Languages.Add(new GuiSelectLocalization.LanguageSettings { Language = language, Sprite = flag });
        Application.systemLanguage = SystemLanguage.Unknown; // untranslated: the first phrase's language opens
        Show();
        Assert.Equal(("Play", en), (TextOf(text), select.Ico.sprite));
        // One click moves to the next language in the list and saves it.
        Click(select.GetComponent<Button>());
        Assert.Equal(("Russian", ru, "Играть", "Играть", "Rank: Play"), (PlayerPrefs.GetString("Language"), select.Ico.sprite, TextOf(text), TextOf(localized), TextOf(formatted)));
        // The image with fallback gets the fallback sprite because Flag has no Russian
        // translation; the sprite renderer keeps English, and the audio source gets the Russian
        // clip.
        Assert.Equal((fallback, en, voice), (image.GetComponent<Image>().sprite, sprite.GetComponent<SpriteRenderer>().sprite, audio.GetComponent<AudioSource>().clip));
        Assert.Equal("Играть", Localization.Get("Play"));
        // After the last language the list starts again from English.
        Click(select.GetComponent<Button>());
        Assert.Equal(("Play", en, en), (TextOf(text), select.Ico.sprite, image.GetComponent<Image>().sprite));
        Click(select.GetComponent<Button>());
        // A third click saves Russian, and the restart must bring it back.
        Scenes.Start(DataPath);
        Assert.Equal("Russian", Localization.Instance.CurrentLanguage);
    }

    /// <summary>
    /// Four toggles, easy to nightmare, in one group saved under AiDifficulty, so a toggle's index
    /// is the value stored.
    /// </summary>
    Toggle[] DifficultyMenu()
    {
        var group = Add<PrefsToggleGroupMatcher>();
        group.Key = "AiDifficulty";
        return Enumerable.Range(0, 4).Select(i =>
        {
            var toggle = Add<Toggle>("", group.gameObject);
            toggle.group = group.GetComponent<ToggleGroup>();
            Add<Text>("Label", toggle.gameObject);
            return toggle;
        }).ToArray();
    }

    [Fact]
    public void TutorialLocksEasyUntilWonThenSavedDifficultyReachesAi()
    {
        var toggles = DifficultyMenu();
        var tutorial = Add<TutorialControllerSinglePlayer>();
        (tutorial.Easy, tutorial.Middle, tutorial.Hard, tutorial.Nightmare, tutorial.BackButton) = (toggles[0], toggles[1], toggles[2], toggles[3], Add<Button>());
        Add<Image>("Icon", tutorial.BackButton.gameObject);
        Add<Text>("Label", tutorial.BackButton.gameObject);
        Show();
        // Before the tutorial is won, clicking Hard is expected to leave Easy on, to make Hard
        // non-interactive and to disable the back button.
        Click(toggles[2]);
        Assert.Equal((true, false, false), (toggles[0].isOn, toggles[2].interactable, tutorial.BackButton.interactable));
        // The tutorial also sets the lowest rank as the opponent.
        Assert.Equal("CabinBoy", LevelDataTransferer.Peek<string>("OpponentRank"));

        EncryptedPrefs.SetBool("IsSinglePlayerStartTutorialWasShown", true);
        // First load: nothing saved yet, so Hard is off; clicking it saves 2, and the second load
        // shows it on.
        for (int load = 0; load < 2; load++)
        {
            Scenes.Load("1_MainMenu");
            NewScene();
            toggles = DifficultyMenu();
            Add<TutorialControllerSinglePlayer>();
            Show();
            Assert.Equal(load == 1, toggles[2].isOn);
            Click(toggles[2]);
        }
        Assert.Equal((false, 2), (toggles[0].isOn, EncryptedPrefs.GetInt("AiDifficulty")));
        Scenes.Load(Scenes.Single);
        // The saved index 2 reaches the computer player as Hard.
        Assert.Equal(TypeOfDifficulty.Hard, BattleController.Instance.Player2.GetComponent<AiInput>().Difficulty);
    }

    /// Loads a result screen with the tutorial set up on it; gives the tutorial if its popup shows, else null.
    T Shown<T>(Action<T, GameObject, Text> set) where T : Component
    {
        // Loaded before the new root is built, so the tutorial runs on the result screen.
        Scenes.Load("Result");
        NewScene();
        var popup = Add("Popup");
        // Only the tutorial can turn the popup on, so its state after activation tells whether the
        // tutorial showed.
        popup.SetActive(false);
        // Added to the still-inactive root so set can fill its fields before it wakes.
        var tutorial = root.AddComponent<T>();
        set(tutorial, popup, Add<Text>("Text", popup));
        root.SetActive(true);
        return popup.activeSelf ? tutorial : null;
    }

    [Fact]
    public void TutorialPopupsShowOnceAndStayClosed()
    {
        Action<TutorialWin, GameObject, Text> win = (t, p, x) => (t.Tutorial, t.Txt) = (p, x);
        // The win tutorial shows on the first two results with different texts, then never again.
        foreach (var phrase in new[] { "TutorialFirstWin", "TutorialSecondWin" })
        {
            var shown = Shown(win);
            Assert.Equal(phrase, shown.Txt.text);
            shown.ShowTutorial(false);
            Assert.False(shown.Tutorial.activeSelf);
        }
        Assert.Null(Shown(win));
        // Clears the shown flags so the combined win-or-lose tutorial starts fresh.
        PlayerPrefs.DeleteAll();
        Action<TutorialWinOrLose, GameObject, Text> other = (t, p, x) => (t.Tutorial, t.Txt) = (p, x);
        Shown(other).ShowTutorial(false);
        Shown(other).ShowSecondTutorial(false);
        Assert.Null(Shown(other));

        Action<TutorialLose, GameObject, Text> lose = (t, p, x) => (t.Tutorial, t.Txt) = (p, x);
        var lost = Shown(lose);
        Assert.Equal("TutorialFirstLoose", lost.Txt.GetComponent<LeanLocalizedText>().PhraseName);
        lost.ShowTutorial(false);
        Assert.Null(Shown(lose));
        // With the state set to a loss, the combined tutorial shows once and then stays closed.
        Action<TutorialWinOrLose, GameObject, Text> loose = (t, p, x) => (t.StateOfGame, t.Tutorial, t.Txt) = (TutorialWinOrLose.GameState.Loose, p, x);
        Shown(loose).ShowTutorial(false);
        Assert.Null(Shown(loose));

        Action<TutorialPersonalCabinet, GameObject, Text> cabinet = (t, p, x) => t.PersonalCabinetTutorial = p;
        // The cabinet tutorial stays hidden until both earlier tutorials are marked as shown.
        Assert.Null(Shown(cabinet));
        EncryptedPrefs.SetBool("IsStartTutorialWasShown", true);
        EncryptedPrefs.SetBool("IsMultiplayerTutorialWasShown", true);
        Shown(cabinet).ShowPersonalCabinetTutorial(false);
        Assert.Null(Shown(cabinet));
    }

    (Toggle vibra, InputField name, Text shown, Text started) Settings()
    {
        // Two text matchers, one named Matcher and one Mathcer, both on PlayerName; only the first
        // re-reads every frame.
        var (vibra, name, shown, started) = (Add<PrefsToggleMatcher>(), Add<PrefsInputFieldMatcher>(), Add<PrefsTextMatcher>(), Add<PrefsTextMathcer>());
        (vibra.Key, name.Key, shown.Key, started.Key) = ("VibraOff", "PlayerName", "PlayerName", "PlayerName");
        (shown.CheckOnUpdate, shown.GetComponent<Text>().text) = (true, "Captain {0}");
        return (vibra.GetComponent<Toggle>(), name.GetComponent<InputField>(), shown.GetComponent<Text>(), started.GetComponent<Text>());
    }

    [Fact]
    public void SavedSettingsShowAndSaveTheirKeys()
    {
        var (vibra, name, shown, started) = Settings();
        var animated = Add<AnimatorBoolSetter>("", null, typeof(Toggle), typeof(Animator));
        var toggle = animated.GetComponent<Toggle>();
        (animated.BoolName, toggle.isOn) = ("On", true);
        toggle.onValueChanged.AddListener(animated.SetBool);
        Show();
        // The animator bool follows the toggle as the scene starts.
        Assert.True(animated.Animator.bools["On"]);
        Click(toggle);
        Assert.False(animated.Animator.bools["On"]);
        // An explosion while vibration is allowed should vibrate; after the vibra toggle is
        // clicked, the second should not, leaving 1.
        Object.Instantiate(Resources.Load<Hit>(Ship.ExplosionResource));
        Click(vibra);
        Object.Instantiate(Resources.Load<Hit>(Ship.ExplosionResource));
        Assert.Equal(1, Host.Vibrations);
        name.text = "Nemo";
        // The frame lets the per-frame text matcher pick up the new name.
        Host.Step();
        Assert.Equal("Captain Nemo", shown.text);
        name.text = "FourteenLetter";
        // Right after the second edit the stored name is still the earlier one.
        Assert.Equal("Nemo", EncryptedPrefs.GetString("PlayerName"));

        Scenes.Load("1_MainMenu");
        NewScene();
        (vibra, name, shown, started) = Settings();
        Show();
        // After reload the toggle, the field and both texts come back from the saved values.
        Assert.Equal((true, "Nemo", "Captain Nemo", "Nemo"), (vibra.isOn, name.text, shown.text, started.text));
    }

    [Fact]
    public void BackKeyClosesTopPopupThenConfirmsThenQuits()
    {
        var (exit, gui) = (Add<ExitKeyQuit>(), Add<GuiExitKey>());
        GameObject confirm = exit.ConfirmWindow = Add("Confirm"), shop = Add("Shop"), help = Add("Help", null, typeof(PopupHelper)), rules = Add("Rules");
        // The shop's close button hides it with a 0.1 s transition.
        Add<Button>("ButtonClose", shop).onClick.AddListener(() => gui.Hide(0.1f));
        foreach (var popup in new[] { confirm, shop, help, rules }) popup.SetActive(false);
        Show();
        gui.Show(shop);
        help.SetActive(true);
        // The most recently opened popup, help, closes first, and the shop stays open.
        Press(KeyCode.Escape);
        Assert.Equal((false, true), (help.activeSelf, shop.activeSelf));
        Press(KeyCode.Escape);
        // 0.2 s lets the shop's 0.1 s hide finish.
        Host.Run(0.2f);
        Assert.Equal((false, false), (shop.activeSelf, exit.IsShowingPopup));
        gui.Show(rules);
        // A popup opened through GuiExitKey without a close button is still closed by the key.
        Press(KeyCode.Escape);
        Assert.Equal((false, false), (rules.activeSelf, exit.IsShowingPopup));
        // With nothing open, the key asks for confirmation, and pressing it again leaves for the
        // scene checked below.
        Press(KeyCode.Escape);
        Assert.True(confirm.activeSelf);
        Press(KeyCode.Escape);
        Host.Step();
        Assert.Equal("1_MainMenu", ActiveScene());
    }

    [Fact]
    public void BattleTapsWaitForPopupToClose()
    {
        Scenes.Load(Scenes.Single);
        var enemy = BattleController.Instance.Player2.Field;
        // An active popup object makes the tap below miss.
        var popup = new GameObject("Popup", typeof(PopupHelper));
        Scenes.Tap(Scenes.CellPoint(enemy, 0, 0));
        Assert.False(enemy[0, 0].IsHitted);
        popup.SetActive(false);
        Scenes.Tap(Scenes.CellPoint(enemy, 0, 0));
        Assert.True(enemy[0, 0].IsHitted);
    }

    [Fact]
    public void ShipDragsWaitForPopupToClose()
    {
        root.AddComponent<ManualShipPlacer>().PlacingMark = Add<Image>();
        var field = Add<SBField>();
        field.GridSize = ((RectTransform)field.transform).sizeDelta = new Vector2(Scenes.FieldSize, Scenes.FieldSize);
        var pool = Add<BoxCollider2D>("Ship_1Deck");
        (pool.gameObject.layer, pool.transform.position) = (LayerMask.NameToLayer("ShipsPool"), new Vector3(-100f, 0f));
        var popup = Add("Popup", null, typeof(PopupHelper));
        Show();
        // The same drag from the ship pool to cell (0,0) runs first with the popup open, where
        // nothing is placed, then closed.
        foreach (var open in new[] { true, false })
        {
            popup.SetActive(open);
            Host.SetMouse(pool.transform.position, true);
            Host.Step();
            Host.SetMouse(Scenes.CellPoint(field, 0, 0), true);
            // Time for the drag to follow the pointer before release.
            Host.Run(0.5f);
            Host.SetMouse(Scenes.CellPoint(field, 0, 0), false);
            Host.Step();
            Assert.Equal(!open, field[0, 0].ContainmentObj != null);
        }
    }

    [Fact]
    public void AboutUsRateUsAndOurGamesOpenPages()
    {
        var (about, rate, checker) = (Add<AboutUs>(), Add<GuiRateUs>(), Add<GuiRateUsChecker>());
        var games = Add<UIOurGamesPopup>();
        (games.GameImage, games.GameButton, games.NextButton, games.PreviousButton) = (Add<Image>(), Add<Button>(), Add<Button>(), Add<Button>());
        // The third preview carries the app's own company name instead of a bundle ID.
        foreach (var bundle in new[] { "com.example.one", "com.example.two", Application.companyName })
        {
            var preview = Add<UIGamePreview>("", games.gameObject);
            (preview.BundleId, preview.GameSprite) = (bundle, NewSprite());
        }
        Show();
        // Every page opener is called once, in the order of the expected addresses below.
        foreach (var open in new Action[] { about.OurGames, about.OurFacebook, about.OurTwitter, about.OurVk, about.NotOurVkGames, about.OurGooglePlus, rate.RateUs }) open();
        Assert.Equal(new[] { Store + "developer?id=" + Application.companyName, AboutUs.FB_URL, AboutUs.TW_URL, AboutUs.VK_URL,
            AboutUs.VKGAMES_URL, AboutUs.GP_URL, Store + "details?id=" + Application.bundleIdentifier }, Host.OpenedUrls);
        // Rating hides the rate window but leaves the checker active.
        Assert.Equal((false, true), (rate.gameObject.activeSelf, checker.gameObject.activeSelf));
        checker.gameObject.SetActive(false);
        checker.gameObject.SetActive(true);
        // Once rated, the checker turns itself off as soon as it is enabled again.
        Assert.False(checker.gameObject.activeSelf);

        Host.OpenedUrls.Clear();
        // Previous from the first preview wraps to the last, whose company name opens the
        // developer page; two Nexts then reach the second game.
        foreach (var button in new[] { games.PreviousButton, games.GameButton, games.NextButton, games.NextButton, games.GameButton }) Click(button);
        Assert.Equal(new[] { Store + "developer?id=" + Application.companyName, Store + "details?id=com.example.two" }, Host.OpenedUrls);
    }

    [Fact]
    public void AnalyticsStartsSessionsAndLogsHits()
    {
        Add<GAInit>().googleAnalytics = Add<GoogleAnalyticsV3>();
        var (button, timed, toggle, shown) = (Add<GuiGAv3ButtonLog>(), Add<GuiGAv3ButtonTimeLog>("", null, typeof(Button)), Add<GuiGAv3ToggleLog>(), Add<GuiGAv3LogEvent>());
        (button.Category, button.Action, button.Label, button.Value, timed.Category, timed.Action) = ("Menu", "Play", "Single", 1, "Menu", "Wait");
        (toggle.Category, toggle.ActionOnEnable, shown.Category, shown.Action, shown.LogOnEnable) = ("Settings", "SoundOn", "Menu", "Shown", true);
        timed.TimeRanges.AddRange(new[] { 1f, 5f, 10f });
        Add<GuiGAv3LogScreen>().NameScreen = "MainMenu";
        Show();
        // Six seconds pass before the timed button is clicked, so its label below is "5".
        Host.Run(6f);
        // The toggle is clicked twice, yet only one toggle event is expected.
        foreach (var c in new Component[] { button, timed, toggle, toggle }) Click((IPointerClickHandler)c.GetComponent<Selectable>());
        timed.gameObject.SetActive(false);
        // Re-enabling restarts the timer, so the next click is labelled "1".
        timed.gameObject.SetActive(true);
        Click(timed.GetComponent<Button>());
        Assert.Equal(new[] { new object[] { "StartSession", Application.productName, Application.version, Application.bundleIdentifier },
            new object[] { "LogEvent", "Menu", "Shown", "", 0L }, new object[] { "LogScreen", "MainMenu" }, new object[] { "StartSession", null, null, null },
            new object[] { "LogEvent", "Menu", "Play", "Single", 1L }, new object[] { "LogEvent", "Menu", "Wait", "5", 0L },
            new object[] { "LogEvent", "Settings", "SoundOn", "", 0L }, new object[] { "LogEvent", "Menu", "Wait", "1", 0L } }, GoogleAnalyticsHost.Hits);
    }

    [Fact]
    public void SplashHandsOverScenesKeepingFirstDontDestroyObject()
    {
        var kept = new GameObject("Music-" + Guid.NewGuid(), typeof(DontDestroyOnLoad));
        // The next scene is loaded after 2 s: not yet at 1.9 s, done at 2.1 s.
        root.AddComponent<Preloader>().Delay = 2f;
        var version = Add<GuiVersion>();
        Add<FpsManager>().TargetFps = 45;
        Show();
        Assert.Equal(("v " + Application.version, 45, SleepTimeout.NeverSleep), (TextOf(version), Application.targetFrameRate, UnityEngine.Screen.sleepTimeout));
        Host.Run(1.9f);
        Assert.Equal("", ActiveScene());
        Host.Run(0.2f);
        Assert.Equal(("1_MainMenu", true), (ActiveScene(), (bool)kept));
        // A second object with the same name and the same component, made before the next load.
        var copy = new GameObject(kept.name, typeof(DontDestroyOnLoad));
        NewScene();
        var loader = Add<GuiSceneLoader>("", null, typeof(Button), typeof(TargetFrameRateSetter));
        loader.GetComponent<Button>().onClick.AddListener(() => loader.Load(Scenes.Single));
        Show();
        Click(loader.GetComponent<Button>());
        Host.Step();
        // After the load, only the first of the two same-named objects is left, and the frame-rate
        // setter on the loader gives 30.
        Assert.Equal((Scenes.Single, true, false, 30), (ActiveScene(), (bool)kept, (bool)copy, Application.targetFrameRate));
    }

    [Fact]
    public void TabAndEnterMoveSelection()
    {
        var (events, navigator) = (Add<EventSystem>(), Add<TabNavigator>());
        var form = new[] { typeof(InputField), typeof(InputField), typeof(InputField), typeof(Button) }.Select(t => Add("", null, t)).ToArray();
        // Fields are stacked downwards, so navigation order follows their height.
        for (int i = 0; i < form.Length; i++) form[i].transform.localPosition = new Vector3(0, -100f * i);
        int clicks = 0;
        form[3].GetComponent<Button>().onClick.AddListener(() => clicks++);
        Show();
        events.SetSelectedGameObject(form[0], null);
        Press(KeyCode.Tab);
        Assert.Same(form[1], events.currentSelectedGameObject);
        Host.SetKey(KeyCode.LeftShift, true);
        // Shift with Return moves back up.
        Press(KeyCode.Return);
        Host.SetKey(KeyCode.LeftShift, false);
        Assert.Same(form[0], events.currentSelectedGameObject);
        events.SetSelectedGameObject(form[2], null);
        Press(KeyCode.KeypadEnter);
        // With buttons skipped there is nothing after the last field, so Enter leaves selection
        // there.
        Assert.Same(form[2], events.currentSelectedGameObject);
        navigator.DontSkipButton = true;
        Press(KeyCode.Tab);
        // Once buttons are not skipped, Tab reaches the button and clicks it.
        Assert.Equal((form[3], 1), (events.currentSelectedGameObject, clicks));
        navigator.DontSkipButton = false;
        var below = Add("", null, typeof(InputField));
        below.transform.localPosition = new Vector3(0, -400f);
        events.SetSelectedGameObject(below, null);
        Host.SetKey(KeyCode.LeftShift, true);
        Press(KeyCode.Tab);
        // Shift+Tab from the lowest field moves up to the nearest one.
        Assert.Same(form[2], events.currentSelectedGameObject);
    }

    [Fact]
    public void ClickEventsAndLayoutFittersDoUiWork()
    {
        var list = Add("List", null, typeof(VerticalLayoutGroup), typeof(LayoutSizer));
        var fitter = Add<GuiLayoutFitter>("Item", list, typeof(LayoutElement));
        (fitter.Offset, fitter.Panel) = (10f, Add<RectTransform>("Panel", fitter.gameObject));
        fitter.Panel.gameObject.AddComponent<GuiChildSizeFitter>().SumY = true;
        Add<RectTransform>("A", fitter.Panel.gameObject).sizeDelta = new Vector2(100, 40);
        Add<RectTransform>("B", fitter.Panel.gameObject).sizeDelta = new Vector2(300, 60);
        Add<LayoutElement>("Fixed", list).preferredHeight = 50f;
        var clicks = Add<GuiClickEvents>();
        string clicked = "";
        clicks.leftClick.AddListener(() => clicked += "L");
        clicks.rightClick.AddListener(() => clicked += "R");
        Click(Add<GuiBlock>());
        Show();
        Host.Run(0.1f);
        // Children 100×40 and 300×60 give the widest width and the summed height, 300 × 100, each
        // ending up 10 larger.
        Assert.Equal(new Vector2(310, 110), fitter.Panel.sizeDelta);
        // The item is the panel's 110 plus the 10 offset, 120; the list adds the fixed 50, 170.
        Assert.Equal((120f, 170f), (fitter.GetComponent<LayoutElement>().preferredHeight, ((RectTransform)list.transform).sizeDelta.y));
        Click(clicks);
        // A right button press is sent straight to the handler, because Click gives a left click.
        clicks.OnPointerClick(new PointerEventData(null) { button = PointerEventData.InputButton.Right });
        Assert.Equal("LR", clicked);
    }
}
