/*
 * Tutorial dialog that starts hidden and reacts to clicks. Items whose names contain OK or Close
 * advance the shared tutorial manager, and Skip does nothing. BtnNewMessage opens the message
 * board's post panel and shifts the configured items by their offsets. Every click is marked as
 * processed.
 */
using UnityEngine;
using System;

public class UiMuttPodTutorialDB : UiInterface
{
    [Serializable]
    public class PositionItems
    {
        public string _ItemName;
        public Vector2 _Offset;
    }
    public PositionItems[] PosItems;

    public override void Awake()
    {
        base.Awake();
        SetVisibility(false);
    }

    public override void ProcessClicked(UiItem item)
    {
        base.ProcessClicked(item);
        if (item.GetName().Contains("OK") || item.GetName().Contains("Close"))
        {
            GotoNextTutorial();
        }
        else if (item.GetName() == "Skip")
        {
        }
        else if (item.GetName() == "BtnNewMessage")
        {
            // The post panel gets a priority one below this dialog; for example, priority 5 gives
            // the panel 4.
            UiMessageBoard.pInstance.pPostUI._Priority = _Priority - 1;
            UiMessageBoard.pInstance.ShowPostUI();
            // Shifts the listed items while the post panel is open; calling MoveItems(false) with
            // the same offsets puts them back.
            MoveItems(true);
        }
        MarkInputProcessed();
    }

    public void GotoNextTutorial()
    {
        // Nothing happens when no social scene handler has started.
        if (SocialSceneLoadHandler.pInstance != null)
        {
            SocialSceneLoadHandler.pInstance._TutManager.StartNextTutorial();
        }
    }
    /// <summary>
    /// True adds the offsets to the item positions, false subtracts them.
    /// </summary>
    /// <param name="offset"></param>
    public void MoveItems(bool offset)
    {
        Vector2 pos = new Vector2(0.0f, 0.0f);
        foreach (PositionItems item in PosItems)
        {
            // Names that are not found are skipped. An item at (10, 20) with offset (5, -3) moves
            // to (15, 17), or to (5, 23) when subtracting.
            UiItem uiItem = FindItem(item._ItemName);
            if (uiItem != null)
            {
                pos = uiItem.GetPosition();
                if (offset)
                {
                    uiItem.SetPosition(pos.x + item._Offset.x, pos.y + item._Offset.y);
                }
                else
                {
                    uiItem.SetPosition(pos.x - item._Offset.x, pos.y - item._Offset.y);
                }
            }
        }
    }
}
