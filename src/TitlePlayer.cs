/*
 * Caches the Player on the same object, and that player's PlayerAnimator, each time it is enabled,
 * and exposes both; StartShooting has an empty body.
 */
using UnityEngine;

public class TitlePlayer : MonoBehaviour
{
    Player player;
    PlayerAnimator playerAnimator;
    public int idleAnimation = 1;
    public Player Player
    {
        get
        {
            return player;
        }
    }
    public PlayerAnimator PlayerAnimator
    {
        get
        {
            return playerAnimator;
        }
    }

    void OnEnable()
    {
        player = GetComponent<Player>();
        playerAnimator = player.playerAnimator;
    }

    public void StartShooting()
    {
    }
}
