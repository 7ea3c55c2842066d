namespace Game
{
    /// <summary>The roles the game builds. Gril is the same value as Girl.</summary>
    public enum GameRoleID
    {
        Coco,
        Girl,
        Boy,
        Designer,
        Designer02,
        Bridesmaid,
        Groomsman,

        Gril = Girl,
    }
}
