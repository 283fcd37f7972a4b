/*
 * Answers whether the network is active by queuing an error log and returning true.
 */
using UnityEngine;

namespace Utils
{
	public class NetworkUtil
	{
		private static readonly string TAG = "NetworkUtil";

		public NetworkUtil()
		{
		}

		public static bool isNetworkActive()
		{
			LogUtil.e(TAG, "isNetworkActive need impl.....");
			return true;
		}
	}
    
}
