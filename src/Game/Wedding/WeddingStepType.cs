namespace Game.Wedding
{
    /// <summary>
    /// The dance type chosen in WeddingSelectTypeView.
    /// </summary>
    public enum WeddingStepType
    {
        Classical,
        Modern,
        Clap
    }
}
