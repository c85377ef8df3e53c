/// <summary>
/// Three game states in the order Start, Run, Over. Start is the default.
/// </summary>
public enum GameStateEnum
{
    Start,
    Run,
    Over,
}
