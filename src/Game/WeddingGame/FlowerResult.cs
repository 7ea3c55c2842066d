namespace Game.WeddingGame
{
    /// <summary>
    /// Result of a tap on the bouquet ring: Perfect sends the bouquet to the designer, Good to a
    /// random bridesmaid.
    /// </summary>
    public enum FlowerResult
    {
        Good,
        Perfect
    }
}
