using System.Linq;
using TALVANIX;
using UnityEngine;
using UnityEngine.Events;

namespace Altevel{
    /// <summary>
    /// Sends the local player's shots and turn timeouts to the opponent under TargetNetworkID,
    /// which must match the receiver's ID on the other side.
    /// </summary>
    public class NetInputProvider : InputModule {
        public string TargetNetworkID = "NetInputReceiver";

        private void Start() {
            PlayerComponent.Player1.ShootingBegin += Player_ShootingBegin;
            Singleton<BattleController>.Instance.TimeElapsed += BattleController_TimeElapsed;
        }

        private void OnDestroy() {
            if (PlayerComponent.Player1 != null) {
                PlayerComponent.Player1.ShootingBegin -= Player_ShootingBegin;
            }
            if (Singleton<BattleController>.IsExist()) {
                Singleton<BattleController>.Instance.TimeElapsed -= BattleController_TimeElapsed;
            }
        }

        /// <summary>
        /// Only a timeout on the local player's turn is reported.
        /// </summary>
        void BattleController_TimeElapsed (BattleController sender, PlayerComponent player)
        {
            if (player == PlayerComponent.Player1) {
                var timeElapsed = new SBNetMessage(TargetNetworkID, "NotifyTimeElapsed");
                Singleton<SBNetwork>.Instance.Send(timeElapsed);
            }
        }

        void Player_ShootingBegin (PlayerComponent arg1, Cell2D arg2)
        {
            // Sends the cell coordinates as two ints, read back as Params0 and Params1.
            var message = new SBNetMessage<int, int>(TargetNetworkID, "NotifyShoot", arg2.X, arg2.Y);
            Singleton<SBNetwork>.Instance.Send(message);
        }

        public override bool IsAiming {
            get {
                return false;
            }
        }
    }

    /// <summary>
    /// NetInputReceiver receives shoot and timer elapsed messages from opponent
    /// </summary>
    public class NetInputReceiver : InputModule, INetworkSync {
        public string TargetNetworkID = "NetInputReceiver";

        public override bool IsAiming {
            get {
                return false;
            }
        }

        private void Awake() {
            Singleton<SBNetwork>.Instance.RealTimeMessageReceived.Add(MessageReceived);
        }

        private void OnDestroy() {
            if (Singleton<SBNetwork>.IsExist()) {
                Singleton<SBNetwork>.Instance.RealTimeMessageReceived.Remove(MessageReceived);
            }
        }

        private void MessageReceived(string participantId, string message){
            string answer = Invoke(message);

            if (!string.IsNullOrEmpty(answer)) {
                Singleton<SBNetwork>.Instance.SendTo(true, participantId, answer);
            }
        }

        public string GetTargetID(){
            return TargetNetworkID;
        }

        public string Invoke(SBNetMessage message) {
        switch(message.Method){
                case "NotifyShoot": Shoot(message.GetOriginalJson()); break;
                // The opponent's turn timed out, so the turn passes back to the local player.
                case "NotifyTimeElapsed": Singleton<BattleController>.Instance.SwitchTurnTo(PlayerComponent.Player1); break;
            }
            return null;
        }

        public string Invoke(string json) {
            var message = new SBNetMessage(json);
            // Messages aimed at other targets are ignored, since every receiver hears all room
            // messages.
            if (message.Target != TargetNetworkID) {
                return null;
            }

            return Invoke(message);
        }

        private void Shoot(string json) {
            var message = new SBNetMessage<int, int>(json);
            int x = message.Params0;
            int y = message.Params1;
            // Coordinates outside the field are dropped, so a bad message cannot shoot off the
            // grid.
            if (!Player.Opponent.Field.IsOnField(x, y)) {
                return;
            }
            Player.Shoot(x, y);
        }
    }
}
