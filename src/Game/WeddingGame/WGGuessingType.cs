namespace Game.WeddingGame
{
    /// <summary>
    /// Rock-paper-scissors pick; its sprite index comes from WGGuessingTypeExtensions.GetIndex.
    /// </summary>
    public enum WGGuessingType
    {
        Scissors,
        Rock,
        Paper
    }
}
