using TALVANIX;
using Altevel;
using UnityEngine;
using UnityEngine.Events;

public class SBNetPlayerAiReplacer : MonoBehaviour {
#region Properties
    [Range(0f, 1f)]
    public float ReplacePercent = 0;

    public UnityEvent AiSetted;
    public UnityEvent StopGame;
#endregion

    private void Awake() {
#if !DISABLE_GOOGLEPLAYGAMES
        Singleton<SBNetwork>.Instance.PeersDisconnected.Add(PeersDisconnected);
#endif
    }

    private void OnDestroy() {
#if !DISABLE_GOOGLEPLAYGAMES
        if (Singleton<SBNetwork>.IsExist()){
            Singleton<SBNetwork>.Instance.PeersDisconnected.Remove(PeersDisconnected);
        }
#endif
    }

    private void PeersDisconnected(string[] participantsIds) {
        var aiInput = GetComponent<AiInput>();
        if (aiInput != null) {
            return;
		}
        float value = UnityEngine.Random.value;
        var player = GetComponent<PlayerComponent>();
        if (value < ReplacePercent){
            aiInput = player.gameObject.AddComponent<AiInput>();
            player.Input = aiInput;
            aiInput.AimingTime = 0f;
            aiInput.HitIncreaseRate = 3f;
            aiInput.Difficulty = UnityEngine.Random.value > 0.5 ? TypeOfDifficulty.Hard : TypeOfDifficulty.Normal;

            bool isHard = UnityEngine.Random.value > 0.5f;
            int min = isHard ? 3 : 1;
            int max = isHard ? 5 : 2;
            aiInput.ThinkingTime.Set(min, max);
            if (player.IsCurrentTurn){
                aiInput.Shoot();
            }
            AiSetted.Invoke();
        }else{
            Singleton<BattleController>.Instance.EndGame(player.Opponent);
        }
    }
}
