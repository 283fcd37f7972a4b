/*
 * Lets any thread log by queuing a level, tag and message under a lock. Each Unity frame, Update
 * drains the queue on the main thread and forwards every entry to a static method of an Android
 * Java class. The public i/d/w/e/v overloads only enqueue, so nothing reaches Java until a LogUtil
 * component is active in a scene and its Update runs. Overloads without a tag use the default TAG,
 * and the exception overloads log exception.ToString().
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utils
{
	/// <summary>
	/// Log util.
	/// Queues log messages and forwards them to the java LogUtil on the main thread.
	/// </summary>
	public class LogUtil  : MonoBehaviour
	{
		
		private const int LOG_LEVEL_I = 1;
		private const int LOG_LEVEL_D = 2;
		private const int LOG_LEVEL_W = 3;
		private const int LOG_LEVEL_E = 4;
		private const int LOG_LEVEL_V = 5;
		
		private static readonly string TAG = "LogUtil-Unity";

		private class LogEvent
		{
			public int loglevel;
			public string tag;
			public string msg;
			
			public LogEvent(int loglevel, string tag, string msg)
			{
				this.loglevel = loglevel;
				this.tag = tag;
				this.msg = msg;
			}
		}
		
		/// <summary>
		/// Shared by all calling threads and the draining component; every read or write holds
		/// queneLock.
		/// </summary>
		private static List<LogEvent> mLogEventQuene = new List<LogEvent>();
		private static object queneLock = new object();
		
		private static void QueneLogEvent(LogEvent logevent)
		{
			lock (queneLock)
			{
				mLogEventQuene.Add(logevent);
			}
		}
		
		void Update()
		{
			// The lock is held for the whole drain, including the Java calls, so threads logging
			// meanwhile block until it ends. Clearing under the same lock means no entry can be
			// added between forwarding and Clear and then be lost.
			lock (queneLock)
			{
				foreach (LogEvent logEvent in mLogEventQuene)
				{
					doLogOnMainThread(logEvent);
				}
				mLogEventQuene.Clear();
			}
		}
		
		private void doLogOnMainThread(LogEvent logEvent)
		{
			// A level outside 1–5 falls to default and is discarded without output.
			switch (logEvent.loglevel)
			{
				case LOG_LEVEL_I:
					Call_I(logEvent.tag, logEvent.msg);
					break;
				case LOG_LEVEL_V:
					Call_V(logEvent.tag, logEvent.msg);
					break;
				case LOG_LEVEL_W:
					Call_W(logEvent.tag, logEvent.msg);
					break;
				case LOG_LEVEL_E:
					Call_E(logEvent.tag, logEvent.msg);
					break;
				case LOG_LEVEL_D:
					Call_D(logEvent.tag, logEvent.msg);
					break;
				default:
					break;
			}
		}


		private static AndroidJavaClass androidLogUtil = null;

		/// <summary>
		/// Created on the first forwarded log, which only happens from Update, then reused for
		/// every later call.
		/// </summary>
		private static AndroidJavaClass getAndroidLogUtil()
		{
			if (androidLogUtil == null)
			{
				androidLogUtil = new AndroidJavaClass("com.tencent.vrvideolog.log.LogUtil");
			}
			return androidLogUtil;
		}

		/// <summary>
		/// Each Call_ helper passes tag and msg as the two arguments of the Java static method
		/// named after its level.
		/// </summary>
		private static void Call_I(string tag, string msg)
		{
			getAndroidLogUtil().CallStatic("i", new object[] { tag, msg });
		}

		private static void Call_V(string tag, string msg)
		{
			getAndroidLogUtil().CallStatic("v", new object[] { tag, msg });
		}

		private static void Call_W(string tag, string msg)
		{
			getAndroidLogUtil().CallStatic("w", new object[] { tag, msg });
		}

		private static void Call_D(string tag, string msg)
		{
			getAndroidLogUtil().CallStatic("d", new object[] { tag, msg });
		}

		private static void Call_E(string tag, string msg)
		{
			getAndroidLogUtil().CallStatic("e", new object[] { tag, msg });
		}

		#region interface
		public static void e(string tag, string msg)
		{
			LogEvent logEvent = new LogEvent(LOG_LEVEL_E, tag, msg);
			QueneLogEvent(logEvent);
		}

		public static void e(string msg)
		{
			e(TAG, msg);
		}

		public static void e(string tag, Exception exception)
		{
			// A null exception throws NullReferenceException here, on the caller's thread, before
			// anything is queued.
			e(tag, exception.ToString());
		}

		public static void e(Exception exception)
		{
			e(TAG, exception);
		}

		public static void i(string tag, string msg)
		{
			LogEvent logEvent = new LogEvent(LOG_LEVEL_I, tag, msg);
			QueneLogEvent(logEvent);
		}

		public static void i(string msg)
		{
			i(TAG, msg);
		}

		public static void v(string tag, string msg)
		{
			LogEvent logEvent = new LogEvent(LOG_LEVEL_V, tag, msg);
			QueneLogEvent(logEvent);
		}

		public static void v(string msg)
		{
			v(TAG, msg);
		}

		public static void w(string tag, string msg)
		{
			LogEvent logEvent = new LogEvent(LOG_LEVEL_W, tag, msg);
			QueneLogEvent(logEvent);
		}

		public static void w(string msg)
		{
			w(TAG, msg);
		}

		public static void d(string tag, string msg)
		{
			LogEvent logEvent = new LogEvent(LOG_LEVEL_D, tag, msg);
			QueneLogEvent(logEvent);
		}

		public static void d(string msg)

		{
			d(TAG, msg);
		}
		#endregion
	}
}
