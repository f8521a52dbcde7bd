/*
 * Plays battles in the Single and Hotseat scenes through taps, mouse input, simulated time and
 * direct calls. Checks cover turn order, the computer player, the turn timer, pause, HUD widgets,
 * ship placement, and what a win records in prefs, Play Games scores and achievements. Load keeps
 * BattleController.Instance in battle and hooks its end events into result. Games end only after a
 * short wait, so tests run Host.Run(1.1f) before reading result. Water supplies a cell that is
 * sure to miss.
 */
using System.Collections.Generic;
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
    public class BattleTests : WorldTest
    {
        BattleController battle;
        /// <summary>
        /// Holds the name of the last end event raised; null until one fires.
        /// </summary>
        string result;

        /// <summary>
        /// Both end events are hooked right after the scene loads, before any test step, so no end
        /// goes unrecorded.
        /// </summary>
        BattleController Load(string scene)
        {
            Scenes.Load(scene);
            battle = BattleController.Instance;
            battle.GameWon.AddListener(() => result = "GameWon");
            battle.GameLost.AddListener(() => result = "GameLost");
            return battle;
        }

        /// <summary>
        /// The first empty cell not yet shot, in the order Cells enumerates, so tapping it is
        /// always a miss and never a repeat.
        /// </summary>
        static Cell2D Water(PlayerComponent player) { return player.Field.Cells.Cast<Cell2D>().First(c => c.IsEmpty && !c.IsHitted); }

        [Fact]
        public void SingleBattle_SinkingEveryEnemyShipWinsSavesStatAndReportsTheGameJustFinished()
        {
            // The start tutorial is marked as seen, and the earlier stat and streak are both 4, so
            // the values checked below are one higher.
            EncryptedPrefs.SetBool("IsSinglePlayerStartTutorialWasShown", true);
            EncryptedPrefs.SetInt("AiDifficulty", (int)TypeOfDifficulty.Hard);
            EncryptedPrefs.Set("PlayerStatSingle", new PlayerStat { Victories = 4 });
            PlayerPrefs.SetInt("WinStreakAmount", 4);
            new GameObject("Menu").AddComponent<GPlayManager>();
            Load(Scenes.Single);
            Assert.All(battle.Player1.Field.Ships, s => Assert.True(s.ShipImage.enabled));
            Assert.All(battle.Player2.Field.Ships, s => Assert.False(s.ShipImage.enabled));
            foreach (var cell in ShipCells(battle.Player2)) Tap(cell);

            // Every tap hit, so the turn never left Player1. Sunk enemy ships are now shown, input
            // is off, and result stays null until Host.Run(1.1f).
            Assert.Equal(battle.Player1, battle.ActivePlayer);
            Assert.All(battle.Player2.Field.Ships, s => Assert.True(s.IsDestroyed && s.ShipImage.enabled));
            Assert.False(battle.Player1.Input.IsEnabled);
            Assert.Null(result);
            Host.Run(1.1f);
            Assert.Equal("GameWon", result);
            var saved = EncryptedPrefs.Get<PlayerStat>("PlayerStatSingle", null);
            // Worked numbers: the standard fleet has 4+3+3+2+2+2+1+1+1+1 = 20 decks, so 20 shots
            // all hit, 10 ships sunk and none lost, and victories go from 4 to 5. The transferred
            // stat holds only this game (1 victory), while the leaderboard gets the total of 5.
            Assert.Equal(new[] { 5, 20, 20, 10, 0 }, new[] { saved.Victories, saved.Shots, saved.Hits, saved.ShipsDestroyed, saved.ShipsLost });
            Assert.Equal(1, LevelDataTransferer.Peek<PlayerStat>("PlayerStatSingle").Victories);
            Assert.Equal(5, PlayGamesHost.Scores["YOUR_SINGLE_LEADERBOARD_ID"]);
            Assert.Subset(PlayGamesHost.Achievements.Keys.ToHashSet(), new[] { "ACHIEVEMENT_ID_SHIPS_MASTER", "ACHIEVEMENT_ID_SHENANDOAH_MASTERS",
                "ACHIEVEMENT_ID_DEFEATED_WAVERIDER_STRAIT", "ACHIEVEMENT_ID_KILL_FIRST_STRIKE", "ACHIEVEMENT_ID_TRIPLE_KILL" }.ToHashSet());
            Assert.Equal(5, PlayerPrefs.GetInt("WinStreakAmount"));
            Assert.Equal(3, RankSystemSpectator.Instance.Anchors);
        }

        [Fact]
        public void SingleBattle_AMissPassesTheTurnAndTheComputerShootsUntilItMisses()
        {
            Load(Scenes.Single);
            Tap(Water(battle.Player2));
            Assert.Equal(battle.Player2, battle.ActivePlayer);
            // The miss hands the turn to Player2. The loop allows up to 5000 × 0.02 s = 100 s of
            // simulated time and stops as soon as the turn returns. A Miss among the computer's
            // shots shows its own miss ended its turn.
            for (int i = 0; i < 5000 && battle.ActivePlayer == battle.Player2; i++) Host.Step(0.02f);

            Assert.Equal(battle.Player1, battle.ActivePlayer);
            var shots = battle.Player1.Field.Cells.Cast<Cell2D>().Where(c => c.IsHitted).ToList();
            Assert.Contains(shots, c => c.ContainmentObj is Miss);
        }

        [Fact]
        public void SingleBattle_ATurnBegunAgainReplacesTheComputersPendingShot()
        {
            Load(Scenes.Single);
            // Thinking time is fixed at 1 s, and the turn is begun again 0.5 s into thinking. Had
            // the first shot stayed pending, it would fire at 1.0 s. No shot by 1.5 s and exactly
            // one by 2.0 s show it was dropped and the new one not doubled.
            battle.Player2.GetComponent<AiInput>().ThinkingTime = new RangeF(1f, 1f);
            int shots = 0;
            battle.Player2.ShootingBegin += (p, c) => shots++;
            Tap(Water(battle.Player2));
            Host.Run(0.5f);
            battle.SwitchTurnTo(battle.Player2);
            Host.Run(1f);
            Assert.Equal(0, shots);
            Host.Run(0.5f);
            Assert.Equal(1, shots);
        }

        [Fact]
        public void Hotseat_BothFleetsHiddenPlayersAlternateAndNoStatisticsAreKept()
        {
            // Anchors are seeded with 10, so the last check shows a hotseat game leaves them
            // untouched.
            EncryptedPrefs.SetInt("Anchors", 10);
            Load(Scenes.Hotseat);
            Assert.All(battle.Players.SelectMany(p => p.Field.Ships), s => Assert.False(s.ShipImage.enabled));
            // Player1 misses, so Player2 takes the turn and sinks Player1's whole fleet by taps,
            // which ends in GameLost.
            Tap(Water(battle.Player2));
            Assert.Equal(battle.Player2, battle.ActivePlayer);
            foreach (var cell in ShipCells(battle.Player1)) Tap(cell);
            Host.Run(1.1f);

            Assert.Equal("GameLost", result);
            Assert.Null(EncryptedPrefs.Get<PlayerStat>("PlayerStatHotseat", null));
            Assert.False(LevelDataTransferer.Contains("PlayerStatHotseat"));
            Assert.Equal(10, EncryptedPrefs.GetInt("Anchors"));
        }

        [Fact]
        public void Mistakes_ACellShotBeforeIsRefusedAndAPointOffTheFieldHitsNothing()
        {
            Load(Scenes.Single);
            int shots = 0;
            battle.Player1.ShootingBegin += (p, c) => shots++;
            var ship = ShipCells(battle.Player2)[0];
            // The second tap on the same hit cell is refused, and cells (10,3) and (-1,0) lie off
            // the field. Only one shot begins, and since it hit, Player1 keeps the turn.
            Tap(ship);
            Tap(ship);
            Scenes.Tap(Scenes.CellPoint(battle.Player2.Field, 10, 3));
            Scenes.Tap(Scenes.CellPoint(battle.Player2.Field, -1, 0));

            Assert.Equal(1, shots);
            Assert.Equal(battle.Player1, battle.ActivePlayer);
        }

        [Fact]
        public void TurnTimer_PassesTheTurnWhenItRunsOutAndAHitRestartsIt()
        {
            Load(Scenes.Single);
            // The turn limit lies between 15 s and 20.1 s, so 15 s + 15 s would have passed the
            // turn had the hit not restarted the timer. After the restart, 15 s + 5.1 s = 20.1 s
            // passes it.
            Host.Run(15f);
            Tap(ShipCells(battle.Player2)[0]);
            Host.Run(15f);
            Assert.Equal(battle.Player1, battle.ActivePlayer);
            Host.Run(5.1f);
            Assert.Equal(battle.Player2, battle.ActivePlayer);
        }

        [Fact]
        public void Pause_StopsTheTimerUntilResumedAndAPauseScreenFreezesTime()
        {
            Load(Scenes.Single);
            // Thirty paused seconds do not pass the turn, while 20.1 s after resuming does, so
            // pause freezes the timer.
            battle.SetPause();
            Host.Run(30f);
            Assert.Equal(battle.Player1, battle.ActivePlayer);
            battle.ResetPause();
            Host.Run(20.1f);
            Assert.Equal(battle.Player2, battle.ActivePlayer);

            // Adding GuiTimeManager to the active PauseScreen child pauses the battle, and
            // deactivating that screen resumes it.
            var screen = Scenes.Child(battle.gameObject, "PauseScreen");
            screen.AddComponent<GuiTimeManager>();
            Assert.True(battle.IsPaused);
            screen.SetActive(false);
            Assert.False(battle.IsPaused);
        }

        [Fact]
        public void Surrender_SinksPlayer1sFleetAndTheGameIsLost()
        {
            Load(Scenes.Single);
            var button = new GameObject("Surrender").AddComponent<GuiPlayer1Lose>().GetComponent<Button>();
            // The click sinks all of Player1's ships at once; GameLost still comes only after the
            // 1.1 s wait.
            Click(button);
            Assert.Empty(battle.Player1.GetAlivedShips());
            Host.Run(1.1f);
            Assert.Equal("GameLost", result);
        }

        [Fact]
        public void Hud_ShowsAimTimeShipsLeftAndWhoseTurnItIs()
        {
            Load(Scenes.Single);
            // Both HUDs are built inactive and switched on only after their components and fields
            // are set, so their enable code sees the configured values.
            var hud = new GameObject("Hud");
            hud.SetActive(false);
            var counter = Scenes.Child(hud, "OneDeckLeft").AddComponent<GuiAliveShipsCounter>();
            counter.Decks = 1;
            int changed = 0;
            counter.CountChanged.AddListener(() => changed++);
            var aimText = Scenes.Child(hud, "AimText").AddComponent<GuiAimingText>();
            aimText.gameObject.AddComponent<Text>();
            Scenes.Child(hud, "Player1Turn").AddComponent<OnPlayerTurnActivator>().Owner = TypeOfOwnership.Player1;
            var enemyHud = Scenes.Child(battle.Player2.gameObject, "Hud");
            enemyHud.SetActive(false);
            var line = Scenes.Child(enemyHud, "Line").AddComponent<GuiAimingLine>();
            line.gameObject.AddComponent<Image>();
            var symbols = Scenes.Child(enemyHud, "Letters").AddComponent<GuiAimingSymbols>();
            symbols.IsHorizontal = true;
            // Ten letter texts, one per column, so the letter at index target.X can be checked.
            for (int i = 0; i < 10; i++) Scenes.Child(symbols.gameObject, "Letter" + i).AddComponent<Text>();
            hud.SetActive(true);
            enemyHud.SetActive(true);
            Host.Step();
            Assert.Equal("20", aimText.GetComponent<Text>().text);

            // A one-deck enemy ship is aimed at by holding the mouse over its cell. The aim text
            // then ends with the 1-based row, the line sits at the cell's x to 3 decimal places,
            // and column X's letter takes ActiveColor.
            var target = battle.Player2.Field.Ships.First(s => s.Decks == 1).GetShipCells()[0];
            Host.SetMouse(Scenes.CellPoint(battle.Player2.Field, target.X, target.Y), true);
            Host.Step();
            Assert.EndsWith(":" + (target.Y + 1), aimText.GetComponent<Text>().text);
            Assert.True(line.AimingImage.enabled);
            Assert.Equal(target.transform.position.x, line.transform.position.x, 3);
            Assert.Equal(symbols.ActiveColor, (Color32)symbols.GetComponentsInChildren<Text>()[target.X].color);
            // Releasing the mouse fires the shot. After two steps, the one-deck counter drops from
            // the fleet's 4 to 3, and CountChanged has fired once.
            Host.SetMouse(Scenes.CellPoint(battle.Player2.Field, target.X, target.Y), false);
            Host.Step();
            Host.Step();

            Assert.Equal("3", counter.GetComponent<Text>().text);
            Assert.Equal(1, changed);
            // The hit restarted the timer, and 16 s later the aim text is Red. A miss then passes
            // the turn and hides the Player1Turn marker.
            Host.Run(16f);
            Assert.Equal(aimText.Red, aimText.GetComponent<Text>().color);
            Tap(Water(battle.Player2));
            Assert.False(hud.transform.Find("Player1Turn").gameObject.activeSelf);
        }

        [Fact]
        public void Autoplace_PlacesTheStandardFleetWithNoShipsTouching()
        {
            Load(Scenes.Single);
            foreach (var player in battle.Players)
            {
                var ships = player.Field.Ships;
                // The fleet sizes come in this order, 20 decks in all. Every cell of one ship must
                // be more than distance 1 from every cell of each other ship.
                Assert.Equal(new[] { 4, 3, 3, 2, 2, 2, 1, 1, 1, 1 }, ships.Select(s => s.Decks));
                Assert.All(ships, s => Assert.True(s.IsPlaced));
                foreach (var a in ships)
                    foreach (var b in ships.Where(b => b != a))
                        Assert.All(a.GetShipCells(), ca => Assert.All(b.GetShipCells(), cb => Assert.True(ca.Distance(cb) > 1)));
            }
            // A one-deck ship is freed and offered the cell diagonally next to the first ship's
            // first cell. At index 9 it steps back instead of forward, keeping the cell on the
            // field. The refusal shows corner contact counts as touching.
            var field = battle.Player1.Field;
            var corner = field.Ships[0].GetShipCells()[0];
            var lone = field.Ships.Last();
            lone.Free();
            Assert.False(field.TryPlaceOnField(lone, field[corner.X < 9 ? corner.X + 1 : corner.X - 1, corner.Y < 9 ? corner.Y + 1 : corner.Y - 1]));
        }

        [Fact]
        public void Computer_ProbesAroundAHitThenFollowsTheLineUntilTheShipSinks()
        {
            Load(Scenes.Single);
            var ai = battle.Player2.GetComponent<AiInput>();
            // The four-deck ship's cells are taken in GetShipCells order, which the test treats as
            // running along the ship. Two hits make the AI recognise the ship, its next guess must
            // be an end (cells[0] or cells[3]), and sinking the ship returns it to SeekShip.
            var cells = battle.Player1.Field.Ships.First(s => s.Decks == 4).GetShipCells();
            battle.Player2.Shoot(cells[1]);
            Assert.Equal(TypeOfAiState.ShipHited, ai.CurrentAiState);
            battle.Player2.Shoot(cells[2]);
            Assert.Equal(TypeOfAiState.ShipRecognized, ai.CurrentAiState);
            var next = ai.GetNextShipCell(new List<Cell2D> { cells[1], cells[2] });
            Assert.Contains(next, new[] { cells[0], cells[3] });
            battle.Player2.Shoot(cells[0]);
            battle.Player2.Shoot(cells[3]);
            Assert.Equal(TypeOfAiState.SeekShip, ai.CurrentAiState);
        }
    }
}
