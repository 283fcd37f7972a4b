/*
 * Holds page-tracking and identity values in private static fields and exposes a getter for six of
 * them. Nothing in this class assigns the fields after their initializers, so every getter returns
 * an empty string, or 0 in the case of getPageStep.
 */
using UnityEngine;
using JceNetworkStack;


namespace JceNetworkStack
{
	public class CriticalPathLog
	{
		private static string mPageId = string.Empty;
		
		private static string mRefPageId = string.Empty;
		
		private static string mLastRefPageId = string.Empty;
		private static string mLastLastRefPageId = string.Empty;
		
		private static int mPageStep  = 0;
		private static string mCallType = string.Empty;

		private static string mVid = string.Empty;
		private static string mPid = string.Empty;

		private static long mAppStartTime = 0;
		private static string mChannelId = string.Empty;


		public static string getPageId()
		{
			return mPageId;
		}
		
		public static string getRefPageId()
		{
			return mRefPageId;
		}
		
		public static int getPageStep()
		{
			return mPageStep;
		}
		
		public static string getCallType()
		{
			return mCallType;
		}
		
		public static string getVid()
		{
			return mVid;
		}
		public static string getPid()
		{
			return mPid;
		}
	}
}
