/// <summary>A mission's secondary roles: the bridesmaid and the groomsman.</summary>
public class GameSecondaryRoleDb
{
    public GameRoleDB BridesmaidData;
    public GameRoleDB GroomsmanData;
}
