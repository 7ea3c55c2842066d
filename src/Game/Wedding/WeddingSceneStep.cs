namespace Game.Wedding
{
    /// <summary>
    /// The steps of the wedding scene, in the order of WeddingDanceSceneManager's step table.
    /// </summary>
    public enum WeddingSceneStep
    {
        None,
        Opening,
        SelectType,
        SelectDancer,
        SelectStep,
        Dance,
        DanceEnd,
        EditPhoto_Dance,
        Game,
        Complete
    }
}
