namespace Game.WeddingGame
{
    /// <summary>
    /// Winner of a guessing round: Left is the random opponent (the groom), Right the player (the
    /// bride).
    /// </summary>
    public enum WGGuessingResult
    {
        Left,
        Draw,
        Right
    }
}
