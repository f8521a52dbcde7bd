/*
 * Runs one two-player battle: it sets ship visibility per game type, tracks whose turn it is with
 * a per-turn timer, and reacts to the players' shot events. A miss passes the turn, while a hit or
 * kill only restarts the timer, so the shooter keeps the turn. When a kill leaves the opponent
 * with no ships, EndGame locks input. It then records statistics, ranks and achievements, and
 * after one second StopGame freezes time and raises GameWon or GameLost. Start must run before any
 * shot, since sessionStat entries and event subscriptions are created there.
 */
using System;
using System.Collections.Generic;
using TALVANIX;
using UnityEngine;
using UnityEngine.Events;

namespace Altevel
{
    public class BattleController : Singleton<BattleController>
    {
        public UnityEvent GameWon;
        public UnityEvent GameLost;

        public event Action<BattleController> TurnSwitched;
        public event Action<BattleController, PlayerComponent> TimeElapsed;
        public event Action<BattleController, PlayerComponent, Cell2D> PlayerShoot;

        private bool gameEnded;

        public TypeOfGame GameType;

        public float TimePerTurn = 20f;
        private float TurnTimer;

        /// <summary>
        /// Per-battle counters for both players; they are merged into persistent storage only for
        /// Player1.
        /// </summary>
        private Dictionary<PlayerComponent, PlayerStat> sessionStat = new Dictionary<PlayerComponent, PlayerStat>();

        private bool isGameRunning = false;

        /// <summary>
        /// Network games never report or apply a pause, so the clock keeps running there. Other
        /// modes pause by setting the global Time.timeScale to zero.
        /// </summary>
        public bool IsPaused
        {
            get
            {
                if (GameType == TypeOfGame.Network)
                {
                    return false;
                }
                else
                {
                    return Time.timeScale == 0f;
                }
            }
            set
            {
                if (GameType == TypeOfGame.Network)
                {
                    return;
                }
                Time.timeScale = value ? 0f : 1f;
            }
        }

        public PlayerComponent Player1 { get { return PlayerComponent.Player1; } }

        public PlayerComponent Player2 { get { return PlayerComponent.Player2; } }

        public PlayerComponent ActivePlayer { get { return PlayerComponent.ActivePlayer; } }

        /// <summary>
        /// Any active player other than Player1 maps to index 2.
        /// </summary>
        public int ActivePlayerIndex { get { return PlayerComponent.ActivePlayer == Player1 ? 1 : 2; } }

        public PlayerComponent[] Players { get { return new[] { Player1, Player2 }; } }

        /// <summary>
        /// Clamped at zero. For example, with TimePerTurn 20 and TurnTimer 21.5 it gives 0, which
        /// triggers the timeout in Update.
        /// </summary>
        public float TurnTimeLeft { get { return Mathf.Max(TimePerTurn - TurnTimer, 0f); } }

        protected override void Awake()
        {
            base.Awake();

            // Time.timeScale is global and outlives scenes; StopGame leaves it at 0, so a new
            // battle must restore it.
            Time.timeScale = 1f;

            isGameRunning = true;
        }

        private void Start()
        {
            sessionStat.Add(Player1, new PlayerStat());
            sessionStat.Add(Player2, new PlayerStat());

            foreach (var player in Players)
            {
                player.ShootingBegin += Player_ShootingBegin;
                player.ShipHitted += Player_ShipHitted;
                player.ShipDestroyed += Player_ShipDestroyed;
                player.ShotMissed += Player_ShotMissed;
            }

            // Single and Network show only Player1's fleet; Hotseat hides both fleets. Any other
            // value throws.
            switch (GameType)
            {
                case TypeOfGame.Single:
                    Player1.ShowAllShips();
                    Player2.HideAllShips();
                    break;

                case TypeOfGame.Hotseat:
                    Player1.HideAllShips();
                    Player2.HideAllShips();

                    break;

                case TypeOfGame.Network:
                    Player1.ShowAllShips();
                    Player2.HideAllShips();

                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
            // Player1 always opens the battle.
            SwitchTurnTo(Player1);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            foreach (var player in Players)
            {
                player.ShootingBegin -= Player_ShootingBegin;
                player.ShipHitted -= Player_ShipHitted;
                player.ShipDestroyed -= Player_ShipDestroyed;
                player.ShotMissed -= Player_ShotMissed;
            }
        }

        protected virtual void Update()
        {
            if (IsPaused)
            {
                return;
            }

            if (!isGameRunning)
            {
                return;
            }

            // Time.deltaTime is scaled, so the turn timer stops while timeScale is 0.
            TurnTimer += Time.deltaTime;
            // In network mode, once Player2's turn passes 23 seconds, all of Player2's remaining
            // ship parts are shot, which ends the battle in Player1's favour.
            if (TurnTimer > 23f && GameType == TypeOfGame.Network && ActivePlayer == Player2)
            {
                KillAllShipsInstant(Player2);
            }

            if (TurnTimeLeft < 0.01f)
            {
                OnTimeElapsed(this, PlayerComponent.ActivePlayer);

                // A Player2 timeout in network mode raises TimeElapsed but does not switch the
                // turn. The timer keeps growing, so the 23-second check above then fires.
                if (GameType == TypeOfGame.Network && ActivePlayer != Player1)
                {
                    return;
                }
                SwitchTurnTo(PlayerComponent.ActivePlayer.Opponent);
            }
        }

        public void SetPause()
        {
            IsPaused = true;
        }

        public void ResetPause()
        {
            IsPaused = false;
        }

        /// <summary>
        /// Makes the opponent fire its regular Shoot at every unhit part of the loser's surviving
        /// ships, rather than ending the game directly.
        /// </summary>
        public void KillAllShipsInstant(PlayerComponent loser)
        {
            var rest = loser.GetAlivedShips();
            var winner = loser.Opponent;
            foreach (var ship in rest)
            {
                foreach (var part in ship.Parts)
                {
                    if (!part.IsHitted)
                    {
                        winner.Shoot(part.Position);
                    }
                }
            }
        }

        public void LoseInstant()
        {
            KillAllShipsInstant(Player1);
        }

        public void WinInstant()
        {
            KillAllShipsInstant(Player2);
        }

        public void EndGame(PlayerComponent winner)
        {
            // Guards against a second call, for example from several kills during
            // KillAllShipsInstant.
            if (!isGameRunning)
            {
                return;
            }
            isGameRunning = false;

            foreach (var playerComponent in Players)
            {
                playerComponent.ShowAllShips();
                playerComponent.Input.IsEnabled = false;
            }
            UpdateStat(winner);
            // Invoke uses scaled time, so the one-second delay is held back while the game is
            // paused.
            Invoke("StopGame", 1f);
        }

        /// <summary>
        /// Only Player1 wins in Single or Network raise the win streak and can unlock the three
        /// surviving-ship achievements; any other result there resets the streak. The bot
        /// achievement fires only when an AiInput opponent loses.
        /// </summary>
        private void GooglePlayAchievementAndLeaderBoards(PlayerComponent winner)
        {
            if (GameType != TypeOfGame.Hotseat)
            {
                if (winner == Player1)
                {
                    // increase win streak and Single leaderboard records
                    PlayerPrefs.SetInt("WinStreakAmount", PlayerPrefs.GetInt("WinStreakAmount") + 1);
                    Singleton<AchievementManager>.Instance.WinStreakAchievement(PlayerPrefs.GetInt("WinStreakAmount"));

                    if (Player1.GetAlivedShips(4).Count >= 1)
                    {
                        Singleton<AchievementManager>.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_1");
                    }

                    if (Player1.GetAlivedShips(3).Count >= 1)
                    {
                        Singleton<AchievementManager>.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_2");
                    }

                    if (Player1.GetAlivedShips().Count >= 3)
                    {
                        Singleton<AchievementManager>.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_3");
                    }
                }
                else
                {
                    PlayerPrefs.SetInt("WinStreakAmount", 0);
                }
            }
            var ai = Player2.GetComponent<AiInput>();
            if (ai != null)
            {
                if (Player2 != winner)
                {
                    Singleton<AchievementManager>.Instance.BotWinAchievement(ai.Difficulty);
                }
            }

            Singleton<AchievementManager>.Instance.CheckAmountOfBattlesAchievements();
            Singleton<GPlayManager>.Instance.SendStaticticToGooglePlayLeaderBoards();
        }

        private void SetUpNewRanksAndAcnhors(PlayerComponent winner)
        {
            switch (GameType)
            {
                case TypeOfGame.Network:
                    // The stored "OpponentRank" string must be a Rank member name, otherwise
                    // Enum.Parse throws. Hotseat has no case here and changes no ranks.
                    var opponentRank = (Rank)Enum.Parse(typeof(Rank), LevelDataTransferer.Peek<string>("OpponentRank"));
                    if (winner == Player1)
                    {
                        Singleton<RankSystemSpectator>.Instance.Win(opponentRank, RankChangeSystem.Mode.MultiPlayer);
                    }
                    else
                    {
                        Singleton<RankSystemSpectator>.Instance.Lose(opponentRank, RankChangeSystem.Mode.MultiPlayer);
                    }
                    break;

                case TypeOfGame.Single:
                    opponentRank = (Rank)Enum.Parse(typeof(Rank), LevelDataTransferer.Peek<string>("OpponentRank"));
                    if (winner == Player1)
                    {
                        Singleton<RankSystemSpectator>.Instance.Win(opponentRank, RankChangeSystem.Mode.SinglePlayer);
                    }
                    else
                    {
                        Singleton<RankSystemSpectator>.Instance.Lose(opponentRank, RankChangeSystem.Mode.SinglePlayer);
                    }
                    break;
            }
        }

        private void UpdateStat(PlayerComponent winner)
        {
            // Hotseat games record nothing, including ranks and achievements, which are reached
            // only from here.
            if (!IsStatRegistered())
            {
                return;
            }
            foreach (var session in sessionStat.Values)
            {
                session.SessionsPlayed++;
            }
            sessionStat[winner].Victories++;
            // ShipsLost counts each player's own destroyed ships. For example, a winner with 2
            // destroyed ships adds 2.
            sessionStat[winner].ShipsLost += winner.GetDestroyedShips().Count;
            sessionStat[winner.Opponent].Defeats++;
            sessionStat[winner.Opponent].ShipsLost += winner.Opponent.GetDestroyedShips().Count;

            SetUpNewRanksAndAcnhors(winner);

            var ai = Player2.GetComponent<AiInput>();
            if (ai != null && ai.Difficulty == TypeOfDifficulty.Tutorial && Player1 == winner)
            {
                EncryptedPrefs.SetBool("IsSinglePlayerStartTutorialWasShown", true);
                Singleton<RankSystemSpectator>.Instance.GetBonusAnchors(1);
            }

            // The key is built from the enum name, for example "PlayerStatSingle". A missing entry
            // starts from an empty PlayerStat.
            var stat = EncryptedPrefs.Get<PlayerStat>("PlayerStat" + GameType, null);
            if (stat == null)
            {
                stat = new PlayerStat();
            }
            stat.Merge(sessionStat[Player1]);
            // The stored total receives the merged session, while the next scene receives only
            // this battle's Player1 numbers.
            LevelDataTransferer.Push("PlayerStat" + GameType, sessionStat[Player1]);
            EncryptedPrefs.Set("PlayerStat" + GameType, stat);
            EncryptedPrefs.Save();

            GooglePlayAchievementAndLeaderBoards(winner);
        }

        private void StopGame()
        {
            Time.timeScale = 0f;
            // The loser is decided from Player1's fleet: Player2 wins only if Player1 has no ships
            // left.
            var winner = Player1.GetAlivedShips().Count == 0 ? Player2 : Player1;
            if (winner == Player1)
            {
                GameWon.Invoke();
            }
            else
            {
                GameLost.Invoke();
            }
        }

        private void Player_ShootingBegin(PlayerComponent sender, Cell2D cell)
        {
            if (IsStatRegistered())
            {
                sessionStat[sender].Shots++;
            }
            OnPlayerShoot(this, sender, cell);
        }

        private void Player_ShotMissed(PlayerComponent sender)
        {
            // A miss ends the kill streak and marks that the player has fired at least once, which
            // stops the first-strike achievement.
            sender.ShipsDestroyedInARow = 0;
            sender.IsFirstMoveWas = true;
            SwitchTurnTo(sender.Opponent);
        }

        private void Player_ShipHitted(PlayerComponent sender, ShipPart args)
        {
            if (IsStatRegistered())
            {
                sessionStat[sender].Hits++;
            }
            ResetTimer();
        }

        private void Player_ShipDestroyed(PlayerComponent sender, Ship args)
        {
            if (IsStatRegistered())
            {
                sessionStat[sender].ShipsDestroyed++;
            }
            sender.ShipsDestroyedInARow++;

            if (sender == Player1)
            {
                Singleton<AchievementManager>.Instance.MultiKillAchievement(sender.ShipsDestroyedInARow);
            }

            // Only kills made before the player's first miss count toward the first-strike
            // achievement. The argument is true when the shooter is Player2.
            if (!sender.IsFirstMoveWas)
            {
                Singleton<AchievementManager>.Instance.GetShipKillFromFirstStrike(sender != Player1);
            }
            ResetTimer();

            if (sender.Opponent.GetAlivedShips().Count == 0)
            {
                EndGame(sender);
            }
        }

        public void ResetTimer()
        {
            TurnTimer = 0f;
        }

        /// <summary>
        /// Clears the turn flag of the current active player before setting it on the new player.
        /// Then it zeroes the timer and raises TurnSwitched.
        /// </summary>
        public void SwitchTurnTo(PlayerComponent player)
        {
            PlayerComponent.ActivePlayer.IsCurrentTurn = false;
            player.IsCurrentTurn = true;
            TurnTimer = 0f;
            OnTurnSwitched(this);
        }

        public void SwitchTurnTo(int playerIndex)
        {
            // Index 1 selects Player1; any other value selects Player2.
            var player = playerIndex == 1 ? Player1 : Player2;
            SwitchTurnTo(player);
        }

        public void SwitchTurn()
        {
            SwitchTurnTo(PlayerComponent.ActivePlayer.Opponent);
        }

        private bool IsStatRegistered() // Ranking are important only in Single and Network
        {
            return GameType == TypeOfGame.Network || GameType == TypeOfGame.Single;
        }

        protected virtual void OnTurnSwitched(BattleController obj)
        {
            var handler = TurnSwitched;
            if (handler != null) handler(obj);
        }

        protected virtual void OnPlayerShoot(BattleController sender, PlayerComponent player, Cell2D cell)
        {
            var handler = PlayerShoot;
            if (handler != null) handler(sender, player, cell);
        }

        protected virtual void OnTimeElapsed(BattleController obj, PlayerComponent player)
        {
            var handler = TimeElapsed;
            if (handler != null) handler(obj, player);
        }
    }
}
