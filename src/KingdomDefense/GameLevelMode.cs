namespace KingdomDefense
{
    // The int each NewGamePanel button passes to UIManager.StartNewGameModeBtn_OnClick.
    public enum GameLevelMode
    {
        Kid,
        Normal,
        NormalMix,
        Normalx2
    }
}
