/*
 * Provides a scroll menu for challenge rows and a small helper that slides a UI item between two
 * positions. ResetMenu offsets every third item, starting at index 1. LoadItem refreshes a
 * challenge row's timer and then either loads the row or removes it from both the menu and the
 * parent UiCycleChallenges list.
 */
using UnityEngine;

public class UiCycleChallengesMenu : UiScrollMenu
{
    public Vector2 _Offset = new Vector2(0,-13.0f);
    public LocaleString _PagesText = new LocaleString("Pages");
    public LocaleString _PagesOfText = new LocaleString("of");
    public override void ResetMenu()
    {
        base.ResetMenu();
        for(int i = 0;i < mItems.Count;i++)
        {
            // Items at indices 1, 4, 7 and so on get _Offset; all others sit at 0,0.
            if(i%3 == 1)
                mItems[i].SetPosition(_Offset.x,_Offset.y);
            else
                mItems[i].SetPosition(0,0);
        }
    }
    public override void LoadItem(UiItem item)
    {
        UiItemUserData userData = item.GetUserData();
        if (userData != null)
        {
            System.Type type = userData.GetType();
            if (type == typeof(ChallengeUserData))
            {
                ChallengeUserData udata = (ChallengeUserData)userData;
                if (udata != null)
                {
                    // When UpdateChallengeTimer returns false, the row is dropped from the
                    // parent's list and from this menu instead of being loaded.
                    if (udata.UpdateChallengeTimer())
                    {
                        udata.Load();
                    }
                    else
                    {
                        UiCycleChallenges msg = (UiCycleChallenges)mParentInterface;
                        if(msg)
                            msg.RemoveFromList(CombinedMessageType.eChallenge, udata._Challenge);
                        
                        RemoveItem(item);
                    }              
                }
            }
        }
    }
    public override void LoadItemsInView()
    {
        base.LoadItemsInView();
    }
}

/// <summary>
/// The item's anchor offset becomes the down position, and the position shifted by (x, y) becomes
/// the up position, where the item is placed on construction. Slide animates from the current
/// position to either target; Reset stops any move and snaps the item back up.
/// </summary>
public class UiCycleSlideItem
{
    UiItem mItem;
    Vector2 mDownPosition;
    Vector2 mUpPosition;

    public UiCycleSlideItem(UiItem item, float x, float y)
    {
        mItem = item;
        if(mItem != null)
        {
            mDownPosition = mItem.GetAnchorOffset();
            mUpPosition.x = mDownPosition.x + x;
            mUpPosition.y = mDownPosition.y + y;
            mItem.SetPosition( mUpPosition.x, mUpPosition.y );
        }
    }

    public void Slide(bool down, float duration)
    {
        if(mItem != null)
        {
            if(down)
                mItem.MoveTo(mItem.GetPosition(),mDownPosition,duration);
            else
                mItem.MoveTo(mItem.GetPosition(),mUpPosition,duration);
        }
    }

    public void Reset()
    {
        if(mItem != null)
        {
            mItem.StopMoveTo();
            mItem.SetPosition(mUpPosition.x,mUpPosition.y);
        }
    }
}
