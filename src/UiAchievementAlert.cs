/*
 * Shows an achievement alert that closes itself after a set time of unpaused play, or when its
 * close button or text is clicked. A click on the text is routed by the message type and subtype
 * of _MessageInfo, and the alert closes only for the cases it recognises. Every close runs
 * CloseUI, which resets the cursor, destroys the object and then notifies _MessageObject through
 * "OnAlertClose".
 */
using UnityEngine;
using System.Collections.Generic;

public class UiAchievementAlert : UiInterface
{
    public float _ExpireTime = 10.0f;
    public Color _MaskColor = new Color(.5f, .5f, .5f, .5f);

    public GameObject _MessageObject = null;
    public MessageInfo _MessageInfo = null;
    UiItem mCloseBtn = null;
    UiItem mTxtAchievement = null;
    /// <summary>
    /// Counts seconds toward _ExpireTime. It grows only while WsUserMessage.pPauseMessages is
    /// false, so paused time is not counted.
    /// </summary>
    float mExpireTime = 0.0f;
    bool mIsReInitCommonInventory = false;

    public override void Initialize()
    {
        base.Initialize();

        mCloseBtn = FindItem("CloseBtn");
        mTxtAchievement = FindItem("TxtAchievement");
    }

    // Set achievement text
    public void SetText(string text)
    {
        // The text item is made interactive so that clicks on it reach ProcessClicked.
        mTxtAchievement.SetInteractive(true);
        mTxtAchievement.SetText(text);
    }

    public string GetText()
    {
        return mTxtAchievement.GetText();
    }

    public void DisplayIcon(string name)
    {
        UiItem item = FindItem(name);
        if(item != null)
        {
            item.SetVisibility(true);
        }
    }

    private void CloseUI()
    {
        UiCursorManager.SetDefaultCursor("Arrow");        
        // Unity defers Destroy to the end of the frame, so this component is still valid when it
        // is passed to the callback below.
        Destroy(gameObject);

        // Send call back if have
        if(_MessageObject != null)
        {
            _MessageObject.SendMessage("OnAlertClose", this, SendMessageOptions.DontRequireReceiver);
        }
    }

    public override void Update()
    {
        base.Update();
        this.SetVisibility(true);
        if (!WsUserMessage.pPauseMessages)
        {
            mExpireTime += Time.deltaTime;
        }
        // With the default _ExpireTime of 10, the alert closes on the first frame after ten
        // unpaused seconds have added up.
        if (mExpireTime >= _ExpireTime)
        {
            CloseUI();
        }

        // Once the flag is set and the inventory reports ready, this unpauses messages, clears the
        // exclusive UI, and re-enables this UI, avatar input and the arrow cursor. It then clears
        // the flag, so it runs only once.
        if (mIsReInitCommonInventory && CommonInventoryData.pIsReady)
        {
            mIsReInitCommonInventory = false;
            WsUserMessage.pPauseMessages = false;
            UiInterface.SetExclusive(null, null);
            SetDisabled(false);
            AvAvatar.pInputEnabled = true;
			UiCursorManager.SetDefaultCursor( "Arrow" );
        }
    }

    public override void ProcessClicked(UiItem item)
    {
        base.ProcessClicked(item);
        if(item == mCloseBtn)
        {
            // Input axes are zeroed so the click is not also read as game input in this frame.
            Input.ResetInputAxes();
            CancelInvoke();
            CloseUI();
        }
        else if (item == mTxtAchievement)
        {
            // Starts as true. Only the branches that don't recognise the subtype set it to false,
            // which leaves the alert open.
            bool closeAlert = true;
            TaggedMessageHelper helper = new TaggedMessageHelper(_MessageInfo);
           
            switch ((int)_MessageInfo.MessageTypeID)
            {
                case (int)WsUserMessage.Type.GLOBAL:
                    if (helper.SubType == "Medal")
                    {
                        LaunchPDA("Achievements");
                    }
                    else if (helper.SubType == "Social")
                    {
                        LaunchPDA("Star Status");
                    }
                    else
                    {
                        closeAlert = false;
                    }
                    break;
                case (int)WsUserMessage.Type.CHALLENGE:
                    if (helper.SubType == "Challenge")
                    {
                        Debug.Log("Challenge message");
                    }
                    else
                    {
                        closeAlert = false;
                    }
                    break;
                // Type 21 leaves closeAlert true, so the alert closes. MessageID is parsed only
                // when an OwnerID tag exists: a missing tag leaves -1, and text that fails to
                // parse gives 0.
                case 21:
                    Dictionary<string, string> tags = TaggedMessageHelper.Match(_MessageInfo.Data);
                    if (tags.ContainsKey("OwnerID"))
                    {
                        int messageIdInt = -1;
                        if (tags.ContainsKey("MessageID"))
                        {
                            int.TryParse(tags["MessageID"], out messageIdInt);
                        }
                    }
                    break;
                default:
                    closeAlert = false;
                    break;
            }
           
            if (closeAlert)
            {
                Input.ResetInputAxes();
                CancelInvoke();
                CloseUI();
            }
        }
    }

    private void LaunchPDA(string tabName)
    {
    }

    public void ReInitCommonInventory()
    {
    }
}
