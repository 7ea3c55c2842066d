/// <summary>One shared instance of T: GetInstance creates it and calls Init once.</summary>
public class Singleton<T> where T : Singleton<T>, new()
{
    private static T _instance;

    public static T GetInstance()
    {
        if (_instance == null)
        {
            _instance = new T();
            _instance.Init();
        }
        return _instance;
    }

    public static void ResetInstance()
    {
        _instance = null;
    }

    public virtual void Init()
    {
    }
}
