// Stand-in for the Ionic app's bridge: FinishActivity prints the message and keeps it for the host.
using UnityEngine;

public static class IonicComms
{
    public static string unityReturnMessage;
    public static string lastIonicMessage;
    /// <summary>The last message handed back to the Ionic side.</summary>
    public static string finishedWith;

    public static void FinishActivity(string message)
    {
        Debug.Log("FinishActivity: " + message);
        finishedWith = message;
    }
}
