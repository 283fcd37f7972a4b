// Stand-in for the Java side's log class (com.tencent.vrvideolog.log.LogUtil), reached through
// AndroidJavaClass: each call prints one logcat-style line "L/tag: msg" to standard output.
using System;

namespace com.tencent.vrvideolog.log
{
    public static class LogUtil
    {
        public static void i(string tag, string msg)
        {
            Print('I', tag, msg);
        }

        public static void d(string tag, string msg)
        {
            Print('D', tag, msg);
        }

        public static void w(string tag, string msg)
        {
            Print('W', tag, msg);
        }

        public static void e(string tag, string msg)
        {
            Print('E', tag, msg);
        }

        public static void v(string tag, string msg)
        {
            Print('V', tag, msg);
        }

        private static void Print(char level, string tag, string msg)
        {
            Console.Out.WriteLine(level + "/" + tag + ": " + msg);
        }
    }
}
