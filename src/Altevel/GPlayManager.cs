/*
 * Wraps the Google Play Games platform for sign-in, leaderboard display and score reporting. Awake
 * activates the platform, which makes it Social.Active, starts authentication, and immediately
 * reports the stored victory counts.
 */
using System;
using TALVANIX;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.SocialPlatforms;

namespace Altevel
{
    public class GPlayManager : Singleton<GPlayManager>
    {
        protected override void Awake()
        {
            base.Awake();

            PlayGamesPlatform.DebugLogEnabled = false;
            PlayGamesPlatform.Activate();

            Authenticate();
            // The reports are skipped by the authenticated checks if sign-in has not completed
            // yet. BattleController sends them again after each recorded battle.
            SendStaticticToGooglePlayLeaderBoards();
        }

        public string GetUserName()
        {
            // Reads the user name through the Play Games instance activated in Awake.
            return PlayGamesPlatform.Instance.localUser.userName;
        }

        public void Authenticate()
        {
            KLogger.Log("Authenticate begin");
            Social.localUser.Authenticate(success => { KLogger.Log("Authenticate done: {0}", success); });
        }

        public void ShowLeaderboard()
        {
            Social.ShowLeaderboardUI();
        }

        public void Create()
        {
        }

        public void Connect()
        {
        }

        public void ShowSinglplayerLeaderBoard()
        {
            ((PlayGamesPlatform) Social.Active).ShowLeaderboardUI("YOUR_SINGLE_LEADERBOARD_ID");
        }

        /// <summary>
        /// Does nothing when no user is signed in, and the result is only logged.
        /// </summary>
        private void SendRecordToSinglplayerLeaderboard(int score)
        {
            if (Social.localUser.authenticated)
            {
                Social.ReportScore(score, "YOUR_SINGLE_LEADERBOARD_ID", success =>
                {
                    Debug.Log(success ? "Update Score Success" : "Update Score Fail");
                });
            }
        }

        public void ShowMultiplayerLeaderBoard()
        {
            ((PlayGamesPlatform) Social.Active).ShowLeaderboardUI("YOUR_MULTI_LEADERBOARD_ID");
        }

        private void SendRecordToMultiplayerLeaderboard(int score)
        {
            if (Social.localUser.authenticated)
            {
                Social.ReportScore(score, "YOUR_MULTI_LEADERBOARD_ID", success =>
                {
                    Debug.Log(success ? "Update Score Success" : "Update Score Fail");
                });
            }
        }

        /// <summary>
        /// The leaderboard score is the persisted Victories total for Single and Network games,
        /// each read from its "PlayerStat" key. Missing stats send nothing.
        /// </summary>
        public void SendStaticticToGooglePlayLeaderBoards()
        {
            var single = EncryptedPrefs.Get("PlayerStat" + TypeOfGame.Single, (PlayerStat) null);
            if (single != null)
            {
                SendRecordToSinglplayerLeaderboard(single.Victories);
            }

            var multi = EncryptedPrefs.Get("PlayerStat" + TypeOfGame.Network, (PlayerStat) null);
            if (multi != null)
            {
                SendRecordToMultiplayerLeaderboard(multi.Victories);
            }
        }
    }
}
