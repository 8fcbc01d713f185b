// Stand-in for the analytics plug-in: it only says that tracking started.
using UnityEngine;

public static class GoogleAnalytics
{
    public static void StartTracking()
    {
        Debug.Log("GoogleAnalytics: tracking started");
    }
}
