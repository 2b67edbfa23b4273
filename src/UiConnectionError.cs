/*
 * Dialog shown for a connection error; pressing OK, or calling CloseDB, hides it and makes the
 * title screen and its buttons interactive again. The title reference is taken in Start from
 * ObjRefManager.
 */
using UnityEngine;

public class UiConnectionError : UiInterface
{
    UiTitle _UiTitle;

    public UiItem mBtnOk = null;

    public override void Initialize()
    {
        base.Initialize();
        mBtnOk = FindItem("BtnOk");
    }
    
    public override void Start()
    {
        base.Start();
        _UiTitle = ObjRefManager.pInstance._UiTitle;
    }

    public override void ProcessClicked(UiItem item)
    {
        base.ProcessClicked(item);

        if (item == mBtnOk)
        {
            _UiTitle.SetInteractive(true);
            SetVisibility(false);
            _UiTitle.ShowButtons(true);
        }

        // Runs for every click, not only OK.
        UiInterface.MarkInputProcessed();
    }
    
    public void CloseDB()
    {
        // Closes by going through the same path as an OK click.
        ProcessClicked(mBtnOk);
    }
}
