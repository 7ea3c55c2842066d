namespace ZenmeNia
{
    /// <summary>How an item is locked. Non and None are one value: free.</summary>
    public enum CocoLockType
    {
        Non = 0,
        None = Non,
        IAP,
        RV,
        Level,
    }
}
