namespace Game.Makeup
{
    /// <summary>The makeup categories. Non and None are one value: no category.</summary>
    public enum GameMakeupCategory
    {
        Non = 0,
        None = Non,
        Hair,
        HairBoy,
        Eyebrow,
        Eyecolor,
        Eyelash,
        Eyeshadow,
        Lipstick,
        Beard,
        Moustache,
        Painting,
        Bouquets,
    }
}
