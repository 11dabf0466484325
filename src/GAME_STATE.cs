/// <summary>
/// The game's states; MENU comes first, so it is the state before anything sets one.
/// </summary>
public enum GAME_STATE
{
    MENU,
    GAME,
    WIN,
    LOSE,
    RATE
}
