/*
 * Public static device dimensions and version strings with fixed defaults; any code can overwrite
 * them at run time.
 */
using System;

namespace JceNetworkStack
{
	public class DeviceUtils
	{
        public static int currentDeviceWidth= 1080;
		public static int currentDeviceHeight = 1920;
		public static String appVersionName= "1.0.00001";
		public static String appVersionCode= "10001";
		public static String platformVersion= "MI 5，24，7.0";
	}
}
