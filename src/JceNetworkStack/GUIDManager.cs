/*
 * Keeps one eagerly created instance that holds a device identifier string. The static initializer
 * runs the private constructor, whose init call replaces mGUID with whatever getGuidFromStorage
 * returns. That method returns a constant literal, so getGUID yields the same string on every
 * call.
 */
using System;
using System.Security.Cryptography;


namespace JceNetworkStack
{
    //获取guid的工具类
    public class GUIDManager
    {
        private String mGUID;

        private int mRequestId = -1;

        private GUIDManager()
        {
            mGUID = "00000000000000000000000000000000";
            init();
        }

        private static GUIDManager _instance = new GUIDManager();

        public static GUIDManager getInstance()
        {
            return _instance;
        }
        //获取当前设备guid
        public String getGUID()
        {
            return mGUID;
        }

        public void init()
        {
            mGUID = getGuidFromStorage();
        }

        static string getGuidFromStorage()
        {
            String guid = "00000000000000000000000000000000";
            return guid;
        }
    }
}
