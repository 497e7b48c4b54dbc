// Stand-in for the GameAnalytics service: design events are printed instead of sent.
using UnityEngine;

public static class GA
{
    public static class API
    {
        public static class Design
        {
            public static void NewEvent(string eventName) { Debug.Log("GA design event: " + eventName); }
        }
    }
}
