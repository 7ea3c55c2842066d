namespace Game
{
    /// <summary>Where a scene was entered from.</summary>
    public enum SceneEntryFrom
    {
        None,
        From_Other,
    }

    /// <summary>The stage the game's progress is at.</summary>
    public enum SceneProgressType
    {
        Progress_1,
        Progress_2,
    }
}
