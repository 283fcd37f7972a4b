/*
 * Drives a guide screen. OnShow hooks the step-one button and spawns a video player panel from a
 * prefab under this view, with the panel's main node hidden. OnHide unhooks the button, unloads
 * that panel and destroys it. Pressing the step-one button hides its text and button, then raises
 * OnStep1Finished if anyone listens.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIGuide : UIViewBase
{
    public Text mStep1Text;
    public SelectableSprite mStep1Button;
    public Text mStep2Text;
    public Text mStep3Text;
    public Text mStep4Text;
    public Text mStep5Text;
    private VideoPlayerPanel mVideoPlayerPanel;
    public event Action OnStep1Finished;
    public event Action OnStep2Finished;
    public event Action OnStep3Finished;

    public VideoPlayerPanel MVideoPlayerPanel
    {
        get { return this.mVideoPlayerPanel; }
    }

    public override void OnShow()
    {
        this.mStep1Button.OnActivatedEvent += this.OnStep1Button;
        // OnShow must run before OnHide, because OnHide calls UnLoad on the panel created here.
        // Each OnShow call creates a new panel instance.
        GameObject _obj = UnityEngine.Object.Instantiate(SingletonMonoBehaviour<PrefabMgr>.Instance.mObjVideoPlayerPanel) as GameObject;
        _obj.transform.SetParent(base.transform);
        this.mVideoPlayerPanel = _obj.GetComponentInChildren<VideoPlayerPanel>();
        this.mVideoPlayerPanel.mMain.SetActive(false);
    }

    public override void OnHide()
    {
        // Removing works because C# delegates compare by target and method.
        this.mStep1Button.OnActivatedEvent -= this.OnStep1Button;
        this.mVideoPlayerPanel.UnLoad();
        UnityEngine.Object.Destroy(this.mVideoPlayerPanel.gameObject);
    }

    private void OnStep1Button(SelectableBase sb)
    {
        this.mStep1Text.gameObject.SetActive(false);
        this.mStep1Button.gameObject.SetActive(false);
        if (this.OnStep1Finished != null)
        {
            this.OnStep1Finished();
        }
    }
}
