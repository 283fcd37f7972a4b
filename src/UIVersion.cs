/*
 * Version view whose quit button closes the application when activated.
 */
using UnityEngine.UI;

public class UIVersion : UIViewBase
{
    public SelectableBase mQuitBtn;

    protected override void Start()
    {
        base.Start();
        mQuitBtn.OnActivatedEvent += (s) =>
        {
            UnityEngine.Application.Quit();
        };
    }
}
