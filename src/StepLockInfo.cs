/*
 * Pairs a lock type with a level, which defaults to 0.
 */
using ZenmeNia;

public class StepLockInfo
{
    public CocoLockType LockType;
    public int level;
    public StepLockInfo(CocoLockType _type, int _level = 0)
    {
        LockType = _type;
        level = _level;
    }
}
