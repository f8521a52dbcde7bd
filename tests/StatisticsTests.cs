/*
 * Checks how finished matches update saved statistics, rank, anchors and win streak, how Google
 * Play achievements and leaderboards are reported, and how the statistic widgets read values back.
 * Each test seeds EncryptedPrefs, PlayerPrefs or LevelDataTransferer, then either loads a scene or
 * adds the component under test to a new GameObject. It drives the game through the cell taps and
 * button clicks inherited from WorldTest, then reads the results from EncryptedPrefs and from what
 * PlayGamesHost recorded. Widgets are built under an inactive root and set up before the root is
 * activated, so their startup code sees the test's field values.
 */
using System.Linq;
using Altevel;
using Example;
using GooglePlayGames;
using TALVANIX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class StatisticsTests : WorldTest
    {
        /// <summary>
        /// Adds nothing but a public view of the inherited Stat, so a test can read which
        /// PlayerStat the label loaded.
        /// </summary>
        class StatLabel : GuiPlayerStat
        {
            public PlayerStat Shown { get { return Stat; } }
        }

        /// <summary>
        /// The key is "PlayerStat" plus the enum name, e.g. "PlayerStatSingle" for
        /// TypeOfGame.Single, which matches the keys the other tests seed directly; the default is
        /// null when nothing was saved.
        /// </summary>
        static PlayerStat Saved(TypeOfGame type)
        {
            return EncryptedPrefs.Get<PlayerStat>("PlayerStat" + type, null);
        }

        /// <summary>
        /// Creates a Menu object carrying GPlayManager, which the tests that check Play Games
        /// achievements and scores set up before anything reports to it.
        /// </summary>
        static void SignInFromMenu()
        {
            new GameObject("Menu").AddComponent<GPlayManager>();
        }

        static void SinkAllEnemyShips()
        {
            // Hits every cell of every enemy ship, then gives the game 1.5 simulated seconds to
            // finish the end-of-battle handling before the test asserts.
            foreach (var cell in ShipCells(BattleController.Instance.Player2)) Tap(cell);
            Host.Run(1.5f);
        }

        static void GiveUp()
        {
            // Needs a Battle object in the loaded scene: if GameObject.Find returns null, Under
            // throws when it reads root.transform.
            Click(Under<GuiPlayer1Lose>(GameObject.Find("Battle")).GetComponent<Button>());
            Host.Run(1.5f);
        }

        static T Under<T>(GameObject root) where T : Component
        {
            var go = new GameObject(typeof(T).Name, typeof(RectTransform));
            // Passing false keeps the new object's local transform instead of adjusting it to
            // preserve its world placement.
            go.transform.SetParent(root.transform, false);
            return go.AddComponent<T>();
        }

        static GameObject InactiveRoot()
        {
            var root = new GameObject("Screen");
            // While the root is inactive, children added under it don't start, so a test can set
            // their fields first and then activate the root.
            root.SetActive(false);
            return root;
        }

        [Fact]
        public void SingleLoss_CountsEachLostShipOnceAndDropsRank()
        {
            // Seeds 10 anchors and a streak of 2, so the test can see giving up cost exactly one
            // anchor (10 to 9) and reset the streak to 0.
            EncryptedPrefs.SetInt("Anchors", 10);
            PlayerPrefs.SetInt("WinStreakAmount", 2);
            Scenes.Load(Scenes.Single);
            GiveUp();

            var saved = Saved(TypeOfGame.Single);
            // The order is Defeats, Victories, ShipsLost, SessionsPlayed: one loss, no win, 10
            // lost ships each counted once, and one session.
            Assert.Equal(new[] { 1, 0, 10, 1 }, new[] { saved.Defeats, saved.Victories, saved.ShipsLost, saved.SessionsPlayed });
            Assert.Equal(0, PlayerPrefs.GetInt("WinStreakAmount"));
            Assert.Equal(9, EncryptedPrefs.GetInt("Anchors"));
            Assert.Equal(Rank.CabinBoy, RankSystemSpectator.Instance.PlayerRank);
        }

        [Fact]
        public void NetworkWin_MovesRankByExchangedRankAndUnlocksFirstWin()
        {
            SignInFromMenu();
            Scenes.Load(Scenes.Network);
            var remote = BattleController.Instance.Player2;
            // If the scene left the remote player without input, the test gives it a
            // NetInputReceiver, so both sides of the network battle have an input.
            if (remote.Input == null) remote.Input = remote.gameObject.AddComponent<NetInputReceiver>();
            // The Admiral opponent rank is handed over before the battle ends; the win is expected
            // to leave 8 anchors, unlock ROOKY and report 1 to the multiplayer leaderboard.
            LevelDataTransferer.Push("OpponentRank", "Admiral");
            SinkAllEnemyShips();

            Assert.Equal(1, Saved(TypeOfGame.Network).Victories);
            Assert.Equal(8, EncryptedPrefs.GetInt("Anchors"));
            Assert.Contains("ACHIEVEMENT_ID_ROOKY", PlayGamesHost.Achievements.Keys);
            Assert.Equal(1, PlayGamesHost.Scores["YOUR_MULTI_LEADERBOARD_ID"]);
        }

        [Fact]
        public void AchievementManager_FirstAwakeUnlocksTiersOfSavedStats()
        {
            // The saved stats are 30 wins and 10 losses in single play and 20 wins and 5 losses in
            // network play; the first AchievementManager is expected to unlock exactly the five
            // achievements below and set IsAchievementChecked.
            EncryptedPrefs.Set("PlayerStatSingle", new PlayerStat { Victories = 30, Defeats = 10 });
            EncryptedPrefs.Set("PlayerStatNetwork", new PlayerStat { Victories = 20, Defeats = 5 });
            SignInFromMenu();
            new GameObject("Achievements").AddComponent<AchievementManager>();

            Assert.Equal(new[] { "ACHIEVEMENT_ID_LIFE_ON_THE_OCEAN_WAVE", "ACHIEVEMENT_ID_MIGHTY_ADMIRAL", "ACHIEVEMENT_ID_NAVAL_COMMANDER",
                "ACHIEVEMENT_ID_ROOKY", "ACHIEVEMENT_ID_SHIPS_MASTER" }, PlayGamesHost.Achievements.Keys.OrderBy(k => k));
            Assert.True(EncryptedPrefs.GetBool("IsAchievementChecked"));
        }

        [Fact]
        public void LeaderBoardButtons_ReportTotalsAndShowUIs()
        {
            EncryptedPrefs.Set("PlayerStatSingle", new PlayerStat { Victories = 7 });
            var manager = new GameObject("Leaders").AddComponent<GUIGooglePlayLeaderBoardManager>();
            // Each action gets its own Button and is clicked in array order, so
            // PlayGamesHost.Shown lists the three screens in that order; showing the leaderboard
            // also reports the 7 saved single-player victories.
            foreach (var action in new UnityEngine.Events.UnityAction[] { manager.ShowLeaderBoard, manager.ShowAllLeaderBoards, manager.ShowAchievements })
            {
                var button = new GameObject("Button", typeof(RectTransform)).AddComponent<Button>();
                button.onClick.AddListener(action);
                Click(button);
            }

            Assert.Equal(7, PlayGamesHost.Scores["YOUR_SINGLE_LEADERBOARD_ID"]);
            Assert.Equal(new[] { "Leaderboard YOUR_SINGLE_LEADERBOARD_ID", "Leaderboards", "Achievements" }, PlayGamesHost.Shown);
        }

        [Fact]
        public void FirstTimeNameInit_StoresSignedInName()
        {
            new GameObject("Name").AddComponent<FirstTimeNameInit>();
            Assert.Equal("LocalPlayer", EncryptedPrefs.GetString("PlayerName"));
        }

        [Fact]
        public void FirstTimeNameInit_WithoutNameStoresPlayer()
        {
            // With an empty Play Games user name, FirstTimeNameInit is expected to store "Player"
            // instead.
            PlayGamesHost.UserName = "";
            new GameObject("Name").AddComponent<FirstTimeNameInit>();
            Assert.Equal("Player", EncryptedPrefs.GetString("PlayerName"));
        }

        [Fact]
        public void GuiPlayerStat_LoadsSessionOrSavedStat()
        {
            // The saved total (9) and the handed-over session stat (1) differ, so each label's
            // value shows which source it read.
            EncryptedPrefs.Set("PlayerStatNetwork", new PlayerStat { Victories = 9 });
            LevelDataTransferer.Push("PlayerStatNetwork", new PlayerStat { Victories = 1 });
            var root = InactiveRoot();
            var session = Under<StatLabel>(root);
            var total = Under<StatLabel>(root);
            session.GameType = total.GameType = TypeOfGame.Network;
            session.IsSessionStat = true;
            root.SetActive(true);

            Assert.Equal(1, session.Shown.Victories);
            Assert.Equal(9, total.Shown.Victories);
        }

        [Fact]
        public void GuiActivatorOnPlayerSessions_ShowsOnlyAfterEnoughGames()
        {
            // The saved wins and losses add up to 3, which falls between the two thresholds: 3 is
            // reached and 4 is not.
            EncryptedPrefs.Set("PlayerStatSingle", new PlayerStat { Victories = 1, Defeats = 1 });
            EncryptedPrefs.Set("PlayerStatNetwork", new PlayerStat { Defeats = 1 });
            var root = InactiveRoot();
            var reached = Under<GuiActivatorOnPlayerSessions>(root);
            var notYet = Under<GuiActivatorOnPlayerSessions>(root);
            reached.Threshold = 3;
            notYet.Threshold = 4;
            root.SetActive(true);

            Assert.True(reached.gameObject.activeSelf);
            Assert.False(notYet.gameObject.activeSelf);
        }

        [Fact]
        public void DeletePlayerStats_WipesSavedData()
        {
            EncryptedPrefs.Set("PlayerStatSingle", new PlayerStat { Victories = 3 });
            EncryptedPrefs.SetBool("IsAdDisabled", true);
            PlayerPrefs.SetInt("WinStreakAmount", 3);
            // Adding the component is enough to make it act; saved stats, IsAdDisabled and the
            // streak are expected back at their defaults.
            new GameObject("Delete").AddComponent<DeletePlayerStats>();

            Assert.Null(Saved(TypeOfGame.Single));
            Assert.False(EncryptedPrefs.GetBool("IsAdDisabled"));
            Assert.Equal(0, PlayerPrefs.GetInt("WinStreakAmount"));
        }

        [Fact]
        public void DataCleaner_DropsHandedOverValue()
        {
            LevelDataTransferer.Push("PlayerStatSingle", new PlayerStat());
            var root = InactiveRoot();
            // The Key is set before the root is activated, so DataCleaner already knows which
            // handed-over entry to drop when it starts.
            Under<DataCleaner>(root).Key = "PlayerStatSingle";
            root.SetActive(true);

            Assert.False(LevelDataTransferer.Contains("PlayerStatSingle"));
        }
    }
}
