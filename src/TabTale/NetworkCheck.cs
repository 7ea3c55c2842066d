namespace TabTale
{
    /// <summary>The publisher's network check service. The game injects it (CocoGcGpgsService) and asks it nothing.</summary>
    public class NetworkCheck
    {
    }
}
