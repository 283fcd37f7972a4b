// Stand-in for the Java side's player class (com.unity3d.player.UnityPlayer): the app's one activity,
// and UnitySendMessage, which hands a message to the engine for the next frame.
using UnityEngine;

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        public static android.app.Activity currentActivity = new android.app.Activity();

        public static void UnitySendMessage(string objectName, string method, string arg)
        {
            Simulation.PostMessage(objectName, method, arg);
        }
    }
}
