/*
 * Spawns a scrolling comment ("barrage") once per second, using a random line from a fixed text
 * bank. Start builds two children under MainRoot: PoolRoot holds spare BarrageItem objects and
 * BarrageRoot holds the ones on screen. GenBarrage reuses a pooled item if one exists and
 * otherwise clones a random template from TextMetaList. It then gives the item the pool root and
 * its text. Start must run before the first Update, because GenBarrage reads both roots.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BarragePanel : MonoBehaviour {

	private GameObject _BarrageRoot;
	private GameObject _PoolRoot;
	private string[] _TextBank = new string[] {
		"不错，我就是叶良辰.",
		"你若是感觉有实力跟我玩，良辰不介意奉陪到底。",
		"呵呵，我会让你明白，良辰从不说空话。",
		"我有一百种方法让你们待不下去，可你，却无可奈何。",
		"呵呵，良辰最喜欢对那些自认为能力出众的人出手，你只需要记住。",
		"当然，若是你就此罢手，那良辰在此多谢了，他日，必有重谢!",
		"人要明事务!",
		"所以，良辰望你三思而后行",
		"良辰不喜欢和人说废话 ",
	};
	/// <summary>
	/// Template Text objects to clone. Each must carry a BarrageItem, and the list needs at least
	/// one entry, or the clone path throws on the empty index.
	/// </summary>
	public List<Text> TextMetaList;

	public GameObject MainRoot;
	private bool _bFollowCam = false;

	private float _Delta = 0f;
	/// <summary>
	/// The templates are only sources for cloning, so they are hidden before any frame draws.
	/// </summary>
	void Awake() {
		foreach (Text text in TextMetaList) {
			text.gameObject.SetActive(false);
		}
	}


	// Use this for initialization
	void Start () {
		// PoolRoot is created once and then kept. BarrageRoot is always rebuilt, and any old
		// instance is destroyed first.
		if (_PoolRoot == null) {
			_PoolRoot = new GameObject("PoolRoot");
			_PoolRoot.transform.SetParent(MainRoot.transform, false);
		}

		if (_BarrageRoot == null) {
			_BarrageRoot = new GameObject("BarrageRoot");
			_BarrageRoot.transform.SetParent(MainRoot.transform, false);
		} else {
			Destroy(_BarrageRoot);
			_BarrageRoot = new GameObject("BarrageRoot");
			_BarrageRoot.transform.SetParent(MainRoot.transform, false);
		}

	}
	
	private void GenBarrage(string text, BarrageType type) {
		// The true argument includes inactive children, so hidden pooled items are found too.
		// Taking index 0 means the first pooled item in hierarchy order is reused.
		BarrageItem[] items = _PoolRoot.GetComponentsInChildren<BarrageItem>(true);
		
		BarrageItem item = null;
		if(items != null && items.Length > 0) {
			item = items[0];
			GameObject itemGameObject = item.gameObject;
			itemGameObject.transform.SetParent(_BarrageRoot.transform, false);
		} else {
			// Random.Range with ints excludes the upper bound, so idx runs from 0 to Count-1.
			int idx = Random.Range(0, TextMetaList.Count);
			GameObject itemGameObject = GameObject.Instantiate(TextMetaList[idx].gameObject) as GameObject;
			itemGameObject.transform.SetParent(_BarrageRoot.transform, false);
			item = itemGameObject.GetComponent<BarrageItem>();
		}

		if (item != null) {
			// Each item is given the pool root, whether it was reused or newly cloned.
			item.PoolRoot = _PoolRoot;
			item.SetText(text, type);
		}
	}

	private Vector3 GetStartPosition() {
		Vector3 eulerAngle = SingletonMonoBehaviour<PrefabMgr>.Instance.mGameObjAdjustCameraDummy.transform.eulerAngles;
		Vector3 dir = Quaternion.Euler(new Vector3(0, eulerAngle.y, eulerAngle.z)) * Vector3.forward;
		return Vector3.zero;
	}

	// Update is called once per frame
	void Update () {
		// One Normal comment from the text bank every second.
		_Delta += Time.deltaTime;
		// The timer is reset to zero, not reduced by one, so any overshoot is dropped. For
		// example, 1.03 s becomes 0, which makes the real interval slightly longer than a second.
		if (_Delta >= 1f) {
			_Delta = 0f;
			GenBarrage(_TextBank[Random.Range(0, _TextBank.Length)], BarrageType.Normal);
		}
		if (_bFollowCam) {
			//barrage的z轴不用考虑，跟camera一样
			this.transform.eulerAngles = SingletonMonoBehaviour<PrefabMgr>.Instance.mGameObjAdjustCameraDummy.transform.eulerAngles;
			Vector3 pos = Quaternion.Euler(this.transform.eulerAngles) * Vector3.forward + 
				SingletonMonoBehaviour<PrefabMgr>.Instance.mCardboardHead.transform.position;
			this.transform.position = pos;
		}
	}
}
