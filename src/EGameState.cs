public enum EGameState
{
    Menu,
    Game,
    Lose
}
