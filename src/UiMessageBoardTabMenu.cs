/*
 * Runs the tab strip of the parent message board. A click on a mapped tab button clears the
 * previous tab's up state, sets it on the clicked tab, and asks the board to show that tab's
 * message type. Initialize must run before any click, because it fills the map and starts with
 * AllMessages selected.
 */
using UnityEngine;
using System.Collections.Generic;

public class UiMessageBoardTabMenu : UiMenu
{
    private UiMessageBoard mMessageBoard;
    private UiToggleButton mPrevButton;

    /// <summary>
    /// Maps each tab button to the message type it shows; only items that are keys here react to
    /// clicks.
    /// </summary>
    private Dictionary<UiItem, CombinedMessageType> mTabBtnType = new Dictionary<UiItem, CombinedMessageType>();

    public override void Initialize(UiInterface parentInt)
    {
        base.Initialize(parentInt);

        UiToggleButton btnAllMessages = (UiToggleButton)FindItem("AllMessages");
        UiToggleButton btnMessages = (UiToggleButton)FindItem("Messages");
        mTabBtnType[btnAllMessages] = CombinedMessageType.All;
        mTabBtnType[btnMessages] = CombinedMessageType.Chat;

        mMessageBoard = (UiMessageBoard)mParentInterface;
        btnAllMessages.SetStateUp(true);
        btnMessages.SetStateUp(false);
        mPrevButton = btnAllMessages;
        
        // A non-empty board user ID that is not the signed-in user's means another user's board is
        // open, so both tabs are hidden.
        if (!string.IsNullOrEmpty(UiMessageBoard.pUserID) && UiMessageBoard.pUserID != UserInfo.pInstance.UserID)
        {
            btnAllMessages.SetVisibility(false);
            btnMessages.SetVisibility(false);
        }
    }

    public override void ProcessClicked(UiItem item)
    {
        base.ProcessClicked(item);

        // The implicit bool check skips a null or destroyed board; clicks on unmapped items are
        // left to the base menu.
        if (mMessageBoard && mTabBtnType.ContainsKey(item))
        {
            // Clearing the old tab first keeps only one tab in the up state.
            if (mPrevButton != null)
                mPrevButton.SetStateUp(false);

            string itemName = item.GetName();
            if (itemName == "MuttCare" || itemName == "Gifts")
            {
                int msgSubType = itemName == "Gifts" ? 19 : 12;
                mMessageBoard.ProcessMessageType(mTabBtnType[item], msgSubType);
            }
            else
            {
                mMessageBoard.ProcessMessageType(mTabBtnType[item]);
            }
            // Every map key came from a UiToggleButton cast, so this cast holds; the clicked tab
            // becomes the one cleared on the next click.
            mPrevButton = (UiToggleButton)item;
            mPrevButton.SetStateUp(true);
        }
    }
}
