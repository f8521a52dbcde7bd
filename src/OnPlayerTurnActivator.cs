/*
 * Keeps this GameObject active only during the turn of the player chosen by Owner, following that
 * player's TurnBegin and TurnEnd events.
 */
using UnityEngine;
using Altevel;

public class OnPlayerTurnActivator : MonoBehaviour
{
    public TypeOfOwnership Owner;

    void Awake()
    {
        var player = Owner == TypeOfOwnership.Player1 ? PlayerComponent.Player1 : PlayerComponent.Player2;
        player.TurnBegin += Player_TurnBegin;
        player.TurnEnd += Player_TurnEnd;

        // The starting state comes from ActivePlayer; the subscriptions above still reactivate the
        // object after it is deactivated here.
        if (player != PlayerComponent.ActivePlayer)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

    void Player_TurnBegin(PlayerComponent obj)
    {
        gameObject.SetActive(true);
    }

    void Player_TurnEnd(PlayerComponent obj)
    {
        gameObject.SetActive(false);
    }

}
