/*
 * Detects text responses by checking whether the Content-Type header begins with "text"; a missing
 * header yields false.
 */
using System;
using UnityEngine;
using UnityHTTP;

namespace Utils
{
	public class HttpClientUtils
	{
		public HttpClientUtils ()
		{
			
		}

		public static bool isHtmlPage (Response response)
		{
			string contentType = response.GetHeader ("Content-Type");
			return null != contentType && contentType.StartsWith ("text");
		}
		
	}
}
