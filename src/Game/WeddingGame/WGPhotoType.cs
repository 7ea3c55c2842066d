namespace Game.WeddingGame
{
    /// <summary>
    /// Photo pose group: Type_02 the couple, Type_06 the couple with two attendants each,
    /// Type_0104 the bride with the groomsmen, Type_0204 the groom with the bridesmaids (see
    /// WGPhotoConfig and WGPhotoRoleControl.LoadAnimator).
    /// </summary>
    public enum WGPhotoType
    {
        Type_02,
        Type_06,
        Type_0104,
        Type_0204
    }
}
