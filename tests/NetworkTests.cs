/*
 * Tests for online play, run against a stubbed host. PlayGamesHost keeps every outgoing message in
 * Outbox, and Deliver feeds text in as if the remote participant sent it. Host advances simulated
 * time. Room and Battle build the state that most tests start from: a room, then the loaded
 * network scene with its won and lost events routed to a callback. Tests read the newest outgoing
 * message through Last and parse it with SBNetMessage to check its target, method and parameters.
 * The Singleton instances and the LevelDataTransferer key store are shared by the code under test
 * and the assertions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Altevel;
using Example;
using GooglePlayGames;
using TALVANIX;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests;

/// Online play: the test plays the remote participant by delivering what its copy of the game would send.
public class NetworkTests : WorldTest
{
    static SBNetwork Net => Singleton<SBNetwork>.Instance;
    /// <summary>
    /// Returns the newest outgoing message. LINQ Last throws InvalidOperationException when Outbox
    /// is empty, so call it only after the code under test has sent something.
    /// </summary>
    static string Last => PlayGamesHost.Outbox.Last().Text;
    static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// ToString produces the same text that the SBNetMessage string constructors parse back, so a
    /// delivered message reaches the game in its wire form.
    /// </summary>
    static void Deliver(SBNetMessage message) => PlayGamesHost.Deliver(message.ToString());
    /// <summary>
    /// Cast&lt;Cell2D&gt; enumerates every cell of Cells as a typed cell, so Any reports whether a
    /// single hit exists anywhere on the field.
    /// </summary>
    static bool Hit(PlayerComponent player) => player.Field.Cells.Cast<Cell2D>().Any(c => c.IsHitted);
    /// <summary>
    /// Enum.TryParse also accepts numeric text: "99" would parse even when no rank has that value.
    /// Enum.IsDefined rejects such values. A missing key fails TryParse and gives false.
    /// </summary>
    static bool IsRank(string key) => Enum.TryParse(LevelDataTransferer.Peek<string>(key), out Rank r) && Enum.IsDefined(r);

    /// <summary>
    /// Created inactive, so components added before the test activates it get no Awake or OnEnable
    /// until then. This lets the test set their fields first.
    /// </summary>
    static GameObject Hidden(string name, params Type[] types)
    {
        var go = new GameObject(name, types);
        go.SetActive(false);
        return go;
    }

    /// A room as the menu leaves it: SBNetwork kept across loads as the menu scene carries it.
    static void Room()
    {
        // Empties the static DontDestroyOnLoad registry before the new SBNetwork object is added
        // to it.
        DontDestroyOnLoad.DontDestroyable.Clear();
        new GameObject("SBNetwork", typeof(SBNetwork), typeof(DontDestroyOnLoad));
        Net.Automatch();
        Net.Automatch();
    }

    /// <summary>
    /// result receives "won" or "lost". A null callback is allowed because both listeners invoke it
    /// with ?.
    /// </summary>
    static BattleController Battle(Action<string> result = null)
    {
        Room();
        // Pushed before Scenes.Load so that the rank is already stored while the network scene
        // loads.
        LevelDataTransferer.Push("OpponentRank", "Sailor");
        Scenes.Load(Scenes.Network);
        var battle = BattleController.Instance;
        battle.GameWon.AddListener(() => result?.Invoke("won"));
        battle.GameLost.AddListener(() => result?.Invoke("lost"));
        return battle;
    }

    /// <summary>
    /// The RectTransform is sized to a FieldSize square before SBField is added, so the component
    /// starts with its final size.
    /// </summary>
    static SBField Field(GameObject root)
    {
        var go = new GameObject("Field", typeof(RectTransform));
        go.transform.SetParent(root.transform, false);
        ((RectTransform)go.transform).sizeDelta = new Vector2(Scenes.FieldSize, Scenes.FieldSize);
        return go.AddComponent<SBField>();
    }

    [Fact]
    public void CheckConnectionOpensDiscoveryAndAutomatchesThenRoomCallsComeBackAsEvents()
    {
        var menu = new GameObject("Menu", typeof(GuiExitKey), typeof(GuiSbNetwork), typeof(GuiSbNetworkEvents));
        var check = menu.AddComponent<GuiCheckConnection>();
        check.PopUpDiscovery = Hidden("Discovery");
        var events = menu.GetComponent<GuiSbNetworkEvents>();
        var seen = "";
        events.RoomCreated.AddListener(() => seen += "created ");
        events.RoomLeft.AddListener(() => seen += "left ");
        Assert.Equal("127.0.0.1", ConnectionChecker.Instance.Address);
        // Waits at most 200 iterations, which is 50 s of simulated time and about 2 s of real
        // sleep, for the connection check to succeed. Thread.Sleep gives real time for a ping to
        // answer. If it never connects, the assertions that follow fail.
        for (int i = 0; i < 200 && !ConnectionChecker.Instance.IsConnected; i++) { Host.Step(0.25f); Thread.Sleep(10); }
        // With the connection up, the first call shows the discovery popup and signs in. The
        // second call, below, goes on to matchmaking.
        check.CheckConnection();
        Assert.True(check.PopUpDiscovery.activeSelf && PlayGamesPlatform.Instance.IsAuthenticated());
        check.CheckConnection();
        var gui = menu.GetComponent<GuiSbNetwork>();
        gui.ShowWaitingRoomUI();
        gui.LeaveRoom();
        gui.CreateWithInvitationScreen();
        gui.Abort();
        // Each of the two create-then-leave sequences of GUI calls raises RoomCreated and then
        // RoomLeft, which gives exactly this string.
        Assert.Equal("created left created left ", seen);
        Assert.Contains("Waiting room", PlayGamesHost.Shown);
    }

    [Fact]
    public void CheckConnectionShowsNoConnectionPopupBeforeAPingAnswers()
    {
        var check = new GameObject("Menu", typeof(GuiExitKey), typeof(GuiSbNetwork)).AddComponent<GuiCheckConnection>();
        check.PopUpNoInternetConnection = Hidden("NoConnection");
        // Called with no Host step, so no ping has been answered yet. That is why the
        // no-connection popup appears and sign-in never happens.
        check.CheckConnection();
        Assert.True(check.PopUpNoInternetConnection.activeSelf);
        Assert.False(PlayGamesPlatform.Instance.IsAuthenticated());
    }

    [Fact]
    public void WaitTimeCountsAndAverageWaitIsShown()
    {
        var wait = new GameObject("Wait", typeof(Text)).AddComponent<GuiNetWaitTime>();
        // Left hidden until the fallback settings are in place, so its enable logic runs with
        // AllowFallback and FallbackText already set.
        var avg = Hidden("Avg", typeof(Text)).AddComponent<GuiAvgNetWaitTime>();
        avg.AllowFallback = true;
        avg.FallbackText = "about {0} s";
        avg.PhraseName = "AvgWait";
        avg.gameObject.SetActive(true);
        // Runs 3.1 s of simulated time in 0.1 s steps. The wait counter shows whole elapsed
        // seconds as mm:ss, so 3.1 s appears as "00:03".
        Host.Run(3.1f, 0.1f);
        Assert.Equal("00:03", wait.GetComponent<Text>().text);
        // The regex accepts any average from 20 through 39, inserted into FallbackText at {0}.
        Assert.Matches("^about [23][0-9] s$", avg.GetComponent<Text>().text);
    }

    [Fact]
    public void OpponentNameAndRankAreExchanged()
    {
        Room();
        var label = Hidden("Opponent", typeof(Text), typeof(GuiSbNetNameMatcher));
        var rank = label.AddComponent<GuiSbNetRankMatcher>();
        // Activation runs both matchers. The name matcher copies the remote name into the label
        // and the store. The rank matcher sends the local rank as "<rank>_rank".
        label.SetActive(true);
        Assert.Equal(PlayGamesHost.RemoteName, label.GetComponent<Text>().text);
        Assert.Equal(PlayGamesHost.RemoteName, LevelDataTransferer.Peek<string>("OpponentName"));
        Assert.Equal(Singleton<RankSystemSpectator>.Instance.PlayerRank + "_rank", Last);
        PlayGamesHost.Deliver("Sailor_rank");
        Host.Step();
        Assert.Equal("Sailor", LevelDataTransferer.Peek<string>("OpponentRank"));
        // Unity's overloaded == returns true for a destroyed component, which shows that the
        // matcher removed itself after the rank arrived.
        Assert.True(rank == null);
    }

    [Fact]
    public void RankMatcherStoresARandomRankWhenNoneCame()
    {
        Room();
        // Unity defers Destroy to the end of the frame, so the Host.Step below is needed before
        // the random rank is stored.
        Object.Destroy(new GameObject("Rank").AddComponent<GuiSbNetRankMatcher>());
        Host.Step();
        Assert.True(IsRank("OpponentRank"));
    }

    [Fact]
    public void PlacingExchangesNamesAndLayoutsThenStartsTheNetworkBattle()
    {
        Room();
        EncryptedPrefs.SetString("PlayerName", "Ann");
        var root = Hidden("Placing");
        var placer = Field(root).gameObject.AddComponent<ManualShipPlacer>();
        placer.PlacingMark = Scenes.Child(root, "Mark").AddComponent<Image>();
        var manager = Scenes.Child(root, "Manager").AddComponent<SBNetPlacingManager>();
        root.SetActive(true);
        Host.Step();
        // Enabling the placing root makes the manager ask for the opponent name at once.
        Assert.Equal("GetNetOpponentName", new SBNetMessage(Last).Method);
        Deliver(new SBNetMessage<byte[]>("SBNetPlacingManager", "SetNetOpponentName", Encoding.UTF8.GetBytes("Bob")));
        Assert.Equal("Bob", LevelDataTransferer.Peek<string>("OpponentName"));
        Deliver(new SBNetMessage("SBNetPlacingManager", "GetNetOpponentName"));
        // Replying to GetNetOpponentName sends the name stored in EncryptedPrefs, encoded as UTF-8
        // bytes.
        Assert.Equal("Ann", Encoding.UTF8.GetString(new SBNetMessage<byte[]>(Last).Params));
        placer.Autoplace();
        manager.SetPlayerReady(true);
        var layout = placer.GetComponent<SBField>().GetShipData();
        // Becoming ready sends two messages in order: the layout (the second-to-last message,
        // Outbox[^2]) and then the ready flag (the last).
        Assert.Equal(layout, new SBNetMessage<List<ShipData>>(PlayGamesHost.Outbox[^2].Text).Params);
        Assert.True(new SBNetMessage<bool>(Last).Params);
        // Echoes the player's own layout back as the opponent's. This is why both battle fields
        // end up with the same ships.
        Deliver(new SBNetMessage<List<ShipData>>("SBNetPlacingManager", "SetNetOpponentShips", layout));
        Deliver(new SBNetMessage<bool>("SBNetPlacingManager", "SetNetOpponentReady", true));
        // Two steps let the scene load finish and the battle set up its fields before they are
        // read.
        Host.Step();
        Host.Step();
        Assert.Equal(Scenes.Network, Scene);
        Assert.Equal(layout, PlayerComponent.Player2.Field.GetShipData());
        Assert.Equal(layout, PlayerComponent.Player1.Field.GetShipData());
    }

    [Fact]
    public void NetworkBattleSendsPlayer1ShotsAndAppliesTheOpponents()
    {
        var battle = Battle();
        Scenes.Tap(Scenes.CellPoint(battle.Player2.Field, 4, 5));
        var shot = new SBNetMessage<int, int>(Last);
        // Packing the four values into arrays checks target, method and both coordinates in one
        // assertion.
        Assert.Equal(new object[] { "NetInputReceiver", "NotifyShoot", 4, 5 }, new object[] { shot.Target, shot.Method, shot.Params0, shot.Params1 });
        Deliver(new SBNetMessage<int, int>("NetInputReceiver", "NotifyShoot", 2, 3));
        Assert.True(battle.Player1.Field[2, 3].IsHitted);
    }

    [Fact]
    public void NetworkTimerReportsPlayer1TimeoutAndKillsPlayer2Past23Seconds()
    {
        string result = null;
        var battle = Battle(r => result = r);
        // Cumulative simulated times are 20.1 s, then 41.1 s, then 45.1 s. After the first,
        // Player1's timeout has been reported. At 41.1 s Player2 still holds the turn. By 45.1 s
        // Player2's fleet is gone and the game is won.
        Host.Run(20.1f);
        Assert.Equal("NotifyTimeElapsed", new SBNetMessage(Last).Method);
        Host.Run(21f);
        Assert.Same(battle.Player2, battle.ActivePlayer);
        Host.Run(4f);
        Assert.Empty(battle.Player2.GetAlivedShips());
        Assert.Equal("won", result);
    }

    [Fact]
    public void ShotsOffTheFieldAndForOtherTargetsAreIgnored()
    {
        var battle = Battle();
        // x = 10 falls outside the field, and the next shot names SBNetPlacingManager instead of
        // NetInputReceiver. Neither may mark a cell.
        Deliver(new SBNetMessage<int, int>("NetInputReceiver", "NotifyShoot", 10, 3));
        Deliver(new SBNetMessage<int, int>("SBNetPlacingManager", "NotifyShoot", 1, 1));
        Assert.False(Hit(battle.Player1));
    }

    [Fact]
    public void OpponentLeavingEndsTheGameInPlayer1Favour()
    {
        string result = null;
        Battle(r => result = r);
        int left = 0;
        Object.FindObjectOfType<SBNetPlayManager>().OnOpponentLeft.AddListener(() => left++);
        PlayGamesHost.DisconnectRemote();
        // Gives the leave notice 1.1 s of simulated time to be raised and the game to end.
        Host.Run(1.1f);
        Assert.True(left > 0);
        Assert.Equal("won", result);
    }

    [Fact]
    public void OpponentLeavingHandsPlayer2ToAnAi()
    {
        var battle = Battle();
        // Set to 1 so the AI replacement happens in this run. The turn is then handed to Player2
        // so that the AI has a shot to take.
        battle.Player2.GetComponent<SBNetPlayerAiReplacer>().ReplacePercent = 1f;
        battle.SwitchTurnTo(battle.Player2);
        PlayGamesHost.DisconnectRemote();
        // Checked straight after the disconnect, with no step, so the AI input must be installed
        // synchronously.
        Assert.Same(battle.Player2.GetComponent<AiInput>(), battle.Player2.Input);
        Host.Run(6f);
        Assert.True(Hit(battle.Player1));
    }

    [Fact]
    public void Player1LosesAfterTwoTimeouts()
    {
        string result = null;
        var battle = Battle(r => result = r);
        Host.Run(20.1f);
        // The opponent reports its own timeout, which returns the turn to Player1. Player1's
        // second timeout, within the next 21.2 s, then sinks its fleet.
        Deliver(new SBNetMessage("NetInputReceiver", "NotifyTimeElapsed"));
        Assert.Same(battle.Player1, battle.ActivePlayer);
        Host.Run(21.2f);
        Assert.Empty(battle.Player1.GetAlivedShips());
        Assert.Equal("lost", result);
    }

    [Fact]
    public void PausingTheAppKillsPlayer1FleetAndResumingDoesNot()
    {
        var battle = Battle();
        // The bool passed to Host.Pause is the paused state. Resuming (false) leaves all 10 ships
        // afloat, and pausing (true) sinks them all.
        Host.Pause(false);
        Assert.Equal(10, battle.Player1.GetAlivedShips().Count);
        Host.Pause(true);
        Assert.Empty(battle.Player1.GetAlivedShips());
    }

    [Fact]
    public void LeavingTheBattleSceneLeavesTheRoom()
    {
        Battle();
        int left = 0;
        Net.LeftRoom.Add(() => left++);
        Scenes.Load(Scenes.Single);
        // Loading any other scene must raise LeftRoom exactly once and leave no connected
        // participants.
        Assert.Equal(1, left);
        Assert.Empty(Net.RtClient.GetConnectedParticipants());
    }

    [Fact]
    public void FakeSceneLoaderLeavesTheRoomAndLoadsTheBotScene()
    {
        Room();
        var loader = new GameObject("Discovery").AddComponent<GuiFakeSceneLoader>();
        // The fake loader must not load anything within the first 29 s. It must have loaded its
        // scene and left the room by 41 s.
        Host.Run(29f, 0.5f);
        Assert.Equal("", Scene);
        Host.Run(12f, 0.5f);
        Assert.Equal(loader.FakeSceneName, Scene);
        Assert.Empty(Net.RtClient.GetConnectedParticipants());
    }

    [Fact]
    public void FakeOpponentTurnsReadyAndStartsTheBotBattle()
    {
        var root = Hidden("Placing");
        var field = Field(root);
        var fake = Scenes.Child(root, "Opponent").AddComponent<GuiFakeOpponentReady>();
        fake.Ready = Scenes.Child(root, "Ready");
        fake.NotReady = Scenes.Child(root, "NotReady");
        root.SetActive(true);
        field.AutoplaceShips();
        fake.OnPlayerReady();
        // One step lets the opponent show NotReady. The switch to the bot scene happens within the
        // next 6.1 s.
        Host.Step();
        Assert.True(fake.NotReady.activeSelf && !fake.Ready.activeSelf);
        Host.Run(6.1f);
        Assert.Equal(Scenes.NetworkFake, Scene);
    }

    [Fact]
    public void BotGetsNameRankThinkingTimeAndDifficulty()
    {
        Scenes.Load(Scenes.NetworkFake);
        var bot = PlayerComponent.Player2.gameObject;
        bot.AddComponent<GuiFakeAiName>().Names.AddRange(new[] { "Jack", "Nick" });
        bot.AddComponent<GuiFakeAiRank>();
        bot.AddComponent<FakeAiStetings>().ThinkingTimes.Add(new RangeF(7, 8));
        // One step runs the Start logic of the components just added to the bot.
        Host.Step();
        var ai = bot.GetComponent<AiInput>();
        Assert.Contains(LevelDataTransferer.Peek<string>("OpponentName"), new[] { "Jack", "Nick" });
        Assert.True(IsRank("OpponentRank") && ai.ThinkingTime.Min == 7f);
        Assert.Contains(ai.Difficulty, new[] { TypeOfDifficulty.Hard, TypeOfDifficulty.Normal });
    }

    [Fact]
    public void AiNameSelectorHandsOnTheChosenName()
    {
        // Hidden so that the toggles can be built and grouped before AiNameSelector first runs.
        var root = Hidden("Names", typeof(ToggleGroup), typeof(AiNameSelector));
        var toggles = new[] { "Jack", "Nick" }.Select(n =>
        {
            var toggle = Scenes.Child(root, n).AddComponent<Toggle>();
            toggle.group = root.GetComponent<ToggleGroup>();
            Scenes.Child(toggle.gameObject, "Label").AddComponent<Text>().text = n;
            return toggle;
        }).ToArray();
        // Toggle isOn is set before activation, so the selector's first read stores "Jack".
        // Clicking the other toggle then replaces the stored name.
        toggles[0].isOn = true;
        root.SetActive(true);
        Host.Step();
        Assert.Equal("Jack", LevelDataTransferer.Peek<string>("OpponentName"));
        Click(toggles[1]);
        Assert.Equal("Nick", LevelDataTransferer.Peek<string>("OpponentName"));
    }
}
