/// <summary>
/// State of the game loop. Start comes first: nothing sets it, so before any run the state is
/// Start, where Escape begins the exit.
/// </summary>
public enum GameState
{
    Start,
    Menu,
    Parkour,
    Fight,
    Pause,
    End
}
