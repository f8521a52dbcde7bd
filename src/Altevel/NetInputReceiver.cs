/*
 * Applies an online opponent's moves to the local player: each real-time message is parsed and
 * kept only if its target matches TargetNetworkID. A shoot notice fires at the given cell and a
 * time-elapsed notice passes the turn to Player1. Handlers return null, so no reply is sent.
 */
using System.Linq;
using TALVANIX;
using UnityEngine;
using UnityEngine.Events;

namespace Altevel{
    /// <summary>
    /// NetInputReceiver receives shoot and timer elapsed messages from opponent
    /// </summary>
    public class NetInputReceiver : InputModule, INetworkSync {
        public string TargetNetworkID = "NetInputReceiver";

        /// <summary>
        /// A remote opponent has no visible aiming phase.
        /// </summary>
        public override bool IsAiming {
            get {
                return false;
            }
        }

        private void Awake() {
            // Removed in OnDestroy only while the network singleton still exists.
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

        /// <summary>
        /// Does not check the target; the string overload filters first.
        /// </summary>
        public string Invoke(SBNetMessage message) {
        switch(message.Method){
                case "NotifyShoot": Shoot(message.GetOriginalJson()); break;
                case "NotifyTimeElapsed": Singleton<BattleController>.Instance.SwitchTurnTo(PlayerComponent.Player1); break;
            }
            return null;
        }

        public string Invoke(string json) {
            var message = new SBNetMessage(json);
            if (message.Target != TargetNetworkID) {
                return null;
            }

            return Invoke(message);
        }

        private void Shoot(string json) {
            var message = new SBNetMessage<int, int>(json);
            int x = message.Params0;
            int y = message.Params1;
            // Coordinates off the opponent's field are dropped.
            if (!Player.Opponent.Field.IsOnField(x, y)) {
                return;
            }
            Player.Shoot(x, y);
        }
    }
}
