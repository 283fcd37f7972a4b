using UnityEngine;
using System.Collections.Generic;
using System;

public class NetworkTextureManager
{
	/// <summary>
	/// Callbacks receive null headers when the texture comes from the cache, and a null texture on
	/// failure.
	/// </summary>
	public delegate void DownloadTextureCallback(string url,bool isSuccess,Texture2D texture,Dictionary<string,string> headers);
	public static readonly INetworkTextureManager Instance = new NetworkTextureManagerImpl();
}

/// <summary>
/// Per-URL in-flight record: callbackList collects every requester of the URL, and www stays null
/// until ProcessPendingList assigns a transfer.
/// </summary>
public class NetworkTextureData
{
	public List<NetworkTextureManager.DownloadTextureCallback> callbackList = new List<NetworkTextureManager.DownloadTextureCallback>();
	public string url;
	public float createTimeStamp;
	public WWW www;
	public NetworkTextureData(string url)
	{
		this.url = url;
		this.createTimeStamp = Time.realtimeSinceStartup;
	}
}

public class NetworkTextureManagerImpl : INetworkTextureManager
{
	/// <summary>
	/// Caps wwwCaches at two objects, so at most two downloads run at once.
	/// </summary>
	private const int MAX_THREAD_COUNT = 2;
	private const string HEADERNAME_SIZE = "CONTENT-LENGTH";
	private const string HEADERNAME_CONTENT_TYPE = "CONTENT-TYPE";
	private const string HEADERVALUE_GIF = "image/gif";
	private const string HEADERVALUE_STATUS = "STATUS";
	private const string FINISH_URL = null;
	/// <summary>
	/// Switches on the per-frame log of send and receive counts in Update.
	/// </summary>
	private static bool LogDebug = false;
	//<url,data>
	private Dictionary<string,NetworkTextureData> networkTextureDict = new Dictionary<string, NetworkTextureData>();
	private LinkedList<string> pendingNetworkTextureDataList = new LinkedList<string>();
	private List<string> sendingNetworkTextureDataList = new List<string>();
	private Dictionary<string,Texture2D> textureCaches = new Dictionary<string, Texture2D>();
	private List<WWW> wwwCaches = new List<WWW>();

	public NetworkTextureManagerImpl()
	{
	}

	public bool DownloadTexture(string url,NetworkTextureManager.DownloadTextureCallback callback)
	{
		if(string.IsNullOrEmpty(url))
		{
			//url == null时无法添加到字段(Dictionary)
			return false;
		}

		// A cached URL is answered synchronously, before DownloadTexture returns, without touching
		// the queues.
		if(textureCaches.ContainsKey(url))
		{
			if(callback != null)
			{
				callback.Invoke(url,true,textureCaches[url],null);
			}
		}
		else if(networkTextureDict.ContainsKey(url))
		{
			// Delegates built from the same method and target compare equal, so the Contains check
			// keeps one copy: Demo's 80 calls with its first URL leave a single callback in that
			// entry.
			if(callback != null)
			{
				lock(networkTextureDict)
				{
					NetworkTextureData data = networkTextureDict[url];

					if(!data.callbackList.Contains(callback))
					{
						lock(data.callbackList)
						{
							data.callbackList.Add(callback);
						}
					}
				}
			}
		}
		else
		{
			NetworkTextureData data = new NetworkTextureData(url);
			// A null callback is stored here too; DoCallbacks skips it when the download finishes.
			data.callbackList.Add(callback);

			lock(pendingNetworkTextureDataList)
			{
				pendingNetworkTextureDataList.AddLast(url);
			}

			lock(networkTextureDict)
			{
				networkTextureDict.Add(url,data);
			}
		}
		return true;
	}

	public void Update()
	{
		int receiveCount = 0;
		int sendCount = 0;

		// Finished transfers are collected before any WWW is handed out, because GetFreeWWW
		// restarts any finished WWW; in the other order a WWW could be restarted before its result
		// was read.
		if(sendingNetworkTextureDataList.Count > 0)
		{            
			receiveCount = ProcessReceivedList();
		}

		if(pendingNetworkTextureDataList.Count > 0)
		{          
			sendCount = ProcessPendingList();
		}

		if(LogDebug)
		{
			if(receiveCount > 0 || sendCount > 0 )
			{
				Utils.LogUtil.i(string.Format("NetworkTextureManager send {0}, receive {1} at {2}",sendCount,receiveCount,Time.realtimeSinceStartup));
			}
		}
	}

	/// <summary>
	/// Starts at most one URL per call. With 400 queued requests, the first Update creates one WWW
	/// and the second creates the other; later calls return 0 and leave the head URL queued until a
	/// transfer finishes.
	/// </summary>
	protected int ProcessPendingList()
	{
		int sendCount = 0;
		string url = null;
		if(pendingNetworkTextureDataList.Count > 0)
			url = pendingNetworkTextureDataList.First.Value;

		if(string.IsNullOrEmpty(url))
		{
			return 0;
		}

		WWW www = GetFreeWWW(url);
		if(www != null)
		{
			if(networkTextureDict.ContainsKey(url)) 
			{
				NetworkTextureData data = networkTextureDict[url];
				data.www = www;
			}

			pendingNetworkTextureDataList.RemoveFirst();
			lock(sendingNetworkTextureDataList)
			{
				sendingNetworkTextureDataList.Add(url);
			}
			sendCount= 1;
		}

		return sendCount;
	}

	/// <summary>
	/// The first finished WWW is restarted on the new URL, so the other slot stays free for the next
	/// one.
	/// </summary>
	protected WWW GetFreeWWW(string url)
	{
		WWW freeWWW = null;
		int count = wwwCaches.Count;
		for(int i=0;i<count;i++)
		{
			WWW www = wwwCaches[i];
			if(www.isDone)
			{
				freeWWW = www;
				www.InitWWW(url,null,null);
				break;
			}
		}

		// A new WWW starts its request when constructed; if both pooled objects are still busy,
		// the result is null.
		if(freeWWW == null && wwwCaches.Count < MAX_THREAD_COUNT)
		{
			freeWWW = new WWW(url);
			lock(wwwCaches)
			{
				wwwCaches.Add(freeWWW);
			}
		}
		return freeWWW;
	}

	protected int ProcessReceivedList()
	{
		int receiveCount = 0;
		int count = sendingNetworkTextureDataList.Count;

		if(count == 0)
		{
			return receiveCount;
		}

		List<string> removeUrlList = new List<string>();

		//处理接受
		for(int i=0;i<count;i++)
		{
			string url = sendingNetworkTextureDataList[i];
			if(networkTextureDict.ContainsKey(url)) 
			{
				NetworkTextureData data = networkTextureDict[url];
				if(data == null)
				{
					removeUrlList.Add(url);
					continue;
				}

				WWW www = data.www;
				// An unfinished transfer stays in the sending list and is polled again on the next
				// Update.
				if(!www.isDone)
				{
					continue;
				}

				receiveCount++;

				Dictionary<string,string> headers = www.responseHeaders;
				string contentType = GetHeaderString(HEADERNAME_CONTENT_TYPE,headers);
				string error = www.error;
				int size = GetHeaderInt(HEADERNAME_SIZE,headers);
				string status = GetHeaderString(HEADERVALUE_STATUS,headers);

				// Success requires headers, a positive Content-Length, no error, a texture, and a
				// content type that is not GIF. A missing or unparsable length counts as failure.
				// WWW.texture makes a new texture on each read, so it is read once, last.
				Texture2D tex = null;
				if(headers != null && size > 0 &&
				   string.IsNullOrEmpty(www.error) &&
				   !(HEADERVALUE_GIF.Equals(contentType)) &&
				   (tex = www.texture) != null)
				{
					// The texture is cached before the callbacks run, so a callback that asks for
					// the same URL again is answered from the cache.
					SetCache(url,tex);
					DoCallbacks(data,true,tex,headers);
				}
				else
				{
					DoCallbacks(data,false,null,headers);
					Utils.LogUtil.w(string.Format("download texture fail, status: {0}, content type: {1}, error: {2}, url: {3}",
								status,contentType,error,url));
				}
				removeUrlList.Add(url);
			}
		}

		count = removeUrlList.Count;
		if(count > 0)
		{
			lock(sendingNetworkTextureDataList)
			{
				//清空sendingNetworkTextureDataList
				for(int i=0;i<count;i++)
				{
					string url = removeUrlList[i];
					if(sendingNetworkTextureDataList.Contains(url))
					{
						sendingNetworkTextureDataList.Remove(url);
					}
				}
			}

			lock(networkTextureDict)
			{
				//清空networkTextureDict
				for(int i=0;i<count;i++)
				{
					string url = removeUrlList[i];
					if(networkTextureDict.ContainsKey(url)) 
					{
						NetworkTextureData data = networkTextureDict[url];
						// Once the entry is removed, a new request for this URL starts a fresh
						// download unless the texture is cached.
						data.callbackList.Clear();
						data.www = null;
						data.url = null;
						data.createTimeStamp = 0f;
						networkTextureDict.Remove(url);
					}
				}
			}
		}
		
		return receiveCount;
	}

	/// <summary>
	/// The count is read once, so callbacks added during the loop are not called in this pass. Each
	/// callback gets data.url, which is cleared only later in ProcessReceivedList.
	/// </summary>
	protected void DoCallbacks(NetworkTextureData data,bool isSuccess,Texture2D texture,Dictionary<string,string> headers)
	{
		if(data == null)
			return;

		if(data.callbackList != null && data.callbackList.Count > 0)
		{
			int count = data.callbackList.Count;

			for(int j=0;j<count;j++)
			{
				NetworkTextureManager.DownloadTextureCallback callback = data.callbackList[j];
				if(callback != null)
				{
					callback.Invoke(data.url,isSuccess,texture,headers);
				}
			}
		}
	}

	/// <summary>
	/// Returns 0 when headers are null, the key is absent or int.TryParse fails: "2048" gives 2048,
	/// "abc" gives 0.
	/// </summary>
	protected int GetHeaderInt(string key,Dictionary<string,string> headers)
	{
		int result = 0;
		string value = null;
		if(headers != null && headers.ContainsKey(key))
		{
			value = headers[key];
		}

		if(value != null)
		{
			int.TryParse(value,out result);
		}

		return result;
	}

	protected string GetHeaderString(string key,Dictionary<string,string> headers)
	{
		string result = null;
		if(headers != null && headers.ContainsKey(key))
		{
			result = headers[key];
		}
		return result;
	}

	public Texture2D GetCache(string url)
	{
		if(textureCaches.ContainsKey(url))
		{
			return textureCaches[url];
		}
		return null;
	}

	public bool SetCache(string url,Texture2D texture)
	{
		if(texture == null || string.IsNullOrEmpty(url))
		{
			return false;
		}

		if(textureCaches.ContainsKey(url)) 
		{
			textureCaches[url] = texture;
		}
		else
		{
			textureCaches.Add(url,texture);
		}

		return true;
	}

	/// <summary>
	/// Removes only this callback from a download still in flight; the download goes on for any
	/// other callbacks. A cached or unknown URL returns false.
	/// </summary>
	public bool CancelDownTexture(string url,NetworkTextureManager.DownloadTextureCallback targetCallback)
	{
		if(networkTextureDict.ContainsKey(url)) 
		{
			NetworkTextureData data = networkTextureDict[url];
			if(data != null && data.callbackList != null && data.callbackList.Contains(targetCallback))
			{
				lock(data.callbackList)
				{
					data.callbackList.Remove(targetCallback);
				}
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Only the cache is emptied, and the textures are not destroyed; downloads in flight and the
	/// WWW pool are left as they are.
	/// </summary>
	public bool Clear()
	{
		textureCaches.Clear();
		return true;
	}
}
