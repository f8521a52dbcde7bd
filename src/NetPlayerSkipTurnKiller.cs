/*
 * Ends a player's game by destroying all its ships when its turn timer runs out TurnsTillKill
 * times, or at once when the app is paused.
 */
using UnityEngine;
using Altevel;

[RequireComponent(typeof(PlayerComponent))]
public class NetPlayerSkipTurnKiller : MonoBehaviour
{
    private PlayerComponent player;
    private int turnsSkipped;

    public int TurnsTillKill = 2;

    void Awake()
    {
        player = GetComponent<PlayerComponent>();

        TALVANIX.Singleton<BattleController>.Instance.TimeElapsed += Instance_TimeElapsed;
    }

    public void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            Die();
        }
    }

    private void Instance_TimeElapsed(BattleController sender, PlayerComponent activePlayer)
    {
        if (player != activePlayer)
        {
            return;
        }

        // Counted over the whole battle, not only consecutive turns; with the default 2 the second
        // timeout kills, and any later timeout calls Die again.
        turnsSkipped++;

        if (turnsSkipped < TurnsTillKill)
        {
            return;
        }

        Die();
    }

    private void Die()
    {
        TALVANIX.Singleton<BattleController>.Instance.KillAllShipsInstant(player);
    }
}
