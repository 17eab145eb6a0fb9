namespace Utility
{
    /// <summary>
    /// Which of DieRollerUc's buttons and dice show: before a game, during it, and while a roll
    /// blinks.
    /// </summary>
    public enum GameState { NotStarted, Started, JustRolled };
}
