/*
 * Handlers for UI buttons that write to LogUtil and send a channel-list request through
 * ProtocolManager, with this component as the listener. The result arrives in
 * onProtocoRequestFinish, which logs the response's Display dump when the error code is zero and
 * the code itself otherwise.
 */
using System.Text;
using jce;
using JceNetworkStack;
using UnityEngine;
using Utils;
using Wup.Jce;

public class ButtonClickSpt : MonoBehaviour, IProtocolListener {
	private static AndroidJavaClass androidLogUtil;
	
	private static AndroidJavaClass getAndroidLogUtil() {
		// The Java class wrapper is created on first call and kept in the static field, which all
		// instances share.
		if (androidLogUtil == null) {
			androidLogUtil = new AndroidJavaClass("com.tencent.vrvideolog.log.LogUtil");
		}
		
		return androidLogUtil;
	}

	// Use this for initialization
	void Start () {
		LogUtil.i("hello");
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void JceTestClick() {
		// A new id from createRequestId goes with this request to the protocol layer.
		int requestId = ProtocolManager.createRequestId();
		ChannelListRequest request = new ChannelListRequest();
		ProtocolManager.getInstance().sendRequest(requestId, request, this);
	}
	
	public void UnityCrashClick() {
		LogUtil.i("ButtonClickSpt", "UnityCrashClick");
		int a = 110;
		int b = 0;
		int x = 200;
		x=a+b;
		x = a / b;
		x += 10;
	}
	
	public void JavaNativeCrashClick() {
		LogUtil.i("ButtonClickSpt", "JavaNativeCrashClick");
	}

	private void doRequest(object param) {
		LogUtil.i("JustCall", "OnClick i");
	}

	public void onProtocoRequestFinish(int requestId, int errorCode, JceStruct request, JceStruct response) {
		if (errorCode == 0) {
                StringBuilder builder = new StringBuilder();
                response.Display(builder, 0);
                LogUtil.i(builder.ToString());
		}
		else {
			LogUtil.e("error code = " + errorCode);
		}
	}
}
