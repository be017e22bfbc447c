namespace KingdomDefense
{
    // The order is the index into UIManager.UIGameCanvas.
    public enum GameStatusMode
    {
        NotReady,
        Build,
        StartGameLevel,
        InGame,
        CompleteGameLevel,
        EndGame
    }
}
