/*
 * Stores the current game state in a static field that the HUD and audio scripts poll.
 */
using UnityEngine;

public class GameStateManager : MonoBehaviour
{
    public static GAME_STATE CurrentState;

    public static void SetState(GAME_STATE newState)
    {
        CurrentState = newState;
    }

}
