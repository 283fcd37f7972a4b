/*
 * A lazily created singleton that picks one of three server descriptions, release, pre-release or
 * debug, according to mCurServer. getInstance uses double-checked locking: it takes the lock only
 * while mInstance is null, and the volatile field makes the fully built instance visible to other
 * threads. The constructor sets Server_Debug and nothing in the class changes mCurServer, so
 * getServerInfo returns mDebugInfo.
 */
using System;
using System.Security.Cryptography;

namespace JceNetworkStack
{
    public class ServerSwitchManager
    {

        private static volatile ServerSwitchManager mInstance = null;

        private static System.Object mInstanceLock = new System.Object();

        public const int Server_Release = 0;

        public const int Server_PreRelease = 1;

        public const int Server_Debug = 2;

        private volatile int mCurServer;

        private ServerInfo mReleaseInfo = new ServerInfo("release.server.example", "80", ServerInfo.MAC_STATE_UNKONW);

        private ServerInfo mPrereleaseInfo = new ServerInfo("prerelease.server.example", "80", ServerInfo.MAC_STATE_UNKONW);

        private ServerInfo mDebugInfo = new ServerInfo("203.0.113.21", "8080", ServerInfo.MAC_STATE_UNKONW);

        private ServerSwitchManager()
        {
            mCurServer = Server_Debug;
        }

        public static ServerSwitchManager getInstance()
        {
            if (mInstance == null)
            {

                lock (mInstanceLock)
                {
                    if (mInstance == null)
                    {
                        mInstance = new ServerSwitchManager();
                    }
                }
            }
            return mInstance;
        }

        public ServerInfo getServerInfo()
        {

            switch (mCurServer)
            {
                case Server_Release:
                    return mReleaseInfo;

                case Server_PreRelease:
                    return mPrereleaseInfo;

                case Server_Debug:
                    return mDebugInfo;
            }
            // Any value outside 0 to 2 falls back to the release server.
            return mReleaseInfo;
        }
    }
}
