namespace Game.Cake
{
    /// <summary>
    /// The cake designer's categories, in the order of CakeData.saveData.
    /// </summary>
    public enum CakeCategory
    {
        Shape,
        Color,
        Decoration_2D,
        Decoration_3D,
        Ribbon,
        Top
    }
}
