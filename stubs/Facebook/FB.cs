// Stand-in for the Facebook SDK for Unity (Facebook.Unity), which no registry serves: no server is
// asked. Init marks the SDK initialised and keeps the hide callback where the SDK's overlay would call it.
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isGameShown);

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static HideUnityDelegate HideUnityCallback { get; private set; }
        public static int AppActivations { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            HideUnityCallback = onHideUnity;
            onInitComplete();
        }

        public static void ActivateApp()
        {
            AppActivations++;
            Debug.Log("Facebook: app activation event");
        }
    }
}
