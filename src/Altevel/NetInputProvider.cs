/*
 * Sends the local Player1's actions to the network player whose ID is in TargetNetworkID. Start
 * subscribes to Player1's ShootingBegin and to the BattleController's TimeElapsed. A shot is sent
 * as NotifyShoot with the cell's X and Y. NotifyTimeElapsed is sent only when Player1's time runs
 * out. OnDestroy unsubscribes, checking first that each source still exists.
 */
using TALVANIX;
using UnityEngine;

namespace Altevel{
    public class NetInputProvider : InputModule {
        public string TargetNetworkID = "NetInputReceiver";

        /// <summary>
        /// Player1 and the BattleController singleton must exist by the time Start runs, or the
        /// subscriptions fail.
        /// </summary>
        private void Start() {
            PlayerComponent.Player1.ShootingBegin += Player_ShootingBegin;
            Singleton<BattleController>.Instance.TimeElapsed += BattleController_TimeElapsed;
        }

        /// <summary>
        /// The existence checks let this teardown run after the player or the controller is already
        /// gone.
        /// </summary>
        private void OnDestroy() {
            if (PlayerComponent.Player1 != null) {
                PlayerComponent.Player1.ShootingBegin -= Player_ShootingBegin;
            }
            if (Singleton<BattleController>.IsExist()) {
                Singleton<BattleController>.Instance.TimeElapsed -= BattleController_TimeElapsed;
            }
        }

        void BattleController_TimeElapsed (BattleController sender, PlayerComponent player)
        {
            if (player == PlayerComponent.Player1) {
                var timeElapsed = new SBNetMessage(TargetNetworkID, "NotifyTimeElapsed");
                Singleton<SBNetwork>.Instance.Send(timeElapsed);
            }
        }

        void Player_ShootingBegin (PlayerComponent sender, Cell2D cell)
        {
            var message = new SBNetMessage<int, int>(TargetNetworkID, "NotifyShoot", cell.X, cell.Y);
            Singleton<SBNetwork>.Instance.Send(message);
        }

        /// <summary>
        /// Because this input never aims, it shows no aiming state of its own.
        /// </summary>
        public override bool IsAiming {
            get {
                return false;
            }
        }
    }
}
