// Stand-in for the publisher SDK's Android permissions wrapper (used when the SDK is absent): keeps the last permission result.
public class NoPSDKAndroidPermissionsWrapper
{
    public static NoPSDKAndroidPermissionsWrapper Instance { get; } = new NoPSDKAndroidPermissionsWrapper();

    public string LastResult { get; private set; }

    private void OnRequestPermissionsResult(string message)
    {
        LastResult = message;
    }
}
