/*
 * Binds one list item to scene data. Start registers doRenderTexture with NetAccessManage, and
 * doRenderTexture keeps only a SceneParameter whose m_ItemIndex equals m_index, then shows its
 * title and picture. doNextScene shows the loading overlay, stores the video id and player type in
 * GlobalParameter, and loads the matching scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class launchernextscene : MonoBehaviour {
	public int m_index;
	public GameObject m_RawImage;
	public GameObject m_Title;
	/// <summary>
	/// The same delegate instance goes to AddRenderUrl in Start and to RemoveRenderUrl in
	/// OnDestroy, so the handler removed is the one that was registered.
	/// </summary>
	private NetAccessManage.DoRenderTexture eventhandler;
	private RawImage img;
	private Text title;
	private SceneParameter m_scene;
	
	void Start () {
		eventhandler = new NetAccessManage.DoRenderTexture(doRenderTexture);
		NetAccessManage.Instance.AddRenderUrl(eventhandler);
		img = m_RawImage.GetComponent<RawImage>();
		img.transform.parent.parent.parent.gameObject.SetActive(true);
		title = m_Title.GetComponent<Text>();
		// Start expects a child named SceneLoading under the main camera; if Find returns null,
		// the chained .gameObject access throws.
		Camera.main.transform.Find("SceneLoading").gameObject.SetActive(false);
	}

	void Update () {

	}

	void OnDestroy() {
		NetAccessManage.Instance.RemoveRenderUrl(eventhandler);
	}

	public void doRenderTexture(SceneParameter scene) {
		Utils.LogUtil.i("doRenderTexture null == scene:");
		if(scene == null) {
			Utils.LogUtil.i("doRenderTexture null == scene:");
			return;
		}
		if (scene.m_ItemIndex == m_index) {
			m_scene = scene;
			title.text = m_scene.m_Title;
			StartCoroutine(downloadImage(m_scene.m_PicUrl));
		}
	}

	private IEnumerator downloadImage(string url) {
		WWW www = new WWW(url);
		yield return www;
		/*avoid destroy obj, and still using it*/
		if(null != img) {
			img.texture = www.texture;
		}
	}

	public void doNextScene() {
		Camera.main.transform.Find("SceneLoading").gameObject.SetActive(true);
		img.transform.parent.parent.parent.gameObject.SetActive(false);

		// The overlay timer starts before the null check, so SceneLoading is hidden again after 10
		// seconds even when no scene is loaded.
		StartCoroutine(WaitAndShoot());
		if (null == m_scene || null == m_scene.m_VID) {
			return;
		}
		Utils.LogUtil.i("GlobalParameter.VID:" + m_scene.m_VID + " m_PlayType:" + m_scene.m_PlayType);
		GlobalParameter.m_VID = m_scene.m_VID;
		GlobalParameter.m_PlayType = m_scene.getPlayerType (m_scene.m_PlayType);
		Application.LoadLevelAsync(m_scene.getScene(m_scene.m_SceneType));
	}

	private IEnumerator WaitAndShoot()
	{
		yield return new WaitForSeconds(10.0f);
		Camera.main.transform.Find("SceneLoading").gameObject.SetActive(false);
	}
}
