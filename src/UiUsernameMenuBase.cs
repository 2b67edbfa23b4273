/*
 * Scroll menu for one part of a name. AddUserData keeps DisplayName records in step with text
 * entries duplicated from the parent's "TxtNamePart" item. The selection slot is two rows below
 * the top, so both lookups read index top+2. Scrolling, held scroll buttons and entry clicks all
 * end by asking UiUsernameMain to rebuild the combined name.
 */
using System.Collections.Generic;

using UnityEngine;

public class UiUsernameMenuBase : UiScrollMenu
{
	private List<DisplayName> mNames = new List<DisplayName>();
	private UiItem			mNamePart;
    private float           mHoldStartTime = 0.0f;
    private float           mPrevScrolledTime = 0.5f;

    public override void Initialize(UiInterface parentInt)
    {
        base.Initialize(parentInt);

        SetItemRect();
    }

    public void OnScroll(int direction)
    {
        // The first 0.3 seconds of a hold only accumulate frame time. After that, at most one
        // scroll happens per _ScrollUpdateTime seconds of real time, and a click on a scroll
        // button resets the hold.
        if (mHoldStartTime > 0.3f)
        {
            if ((Time.realtimeSinceStartup - mPrevScrolledTime) > (mParentInterface as UiUsernameMain)._ScrollUpdateTime)
            {
                Scroll(direction);
                mPrevScrolledTime = Time.realtimeSinceStartup;
            }
        }
        else
            mHoldStartTime += Time.deltaTime;
    }

    public override void ProcessClicked(UiItem item)
    {
        base.ProcessClicked(item);

        if (item.GetName().Contains("Scroll"))
            mHoldStartTime = 0.0f;
    }


	public override void OnScrolled(float dir)
	{
		base.OnScrolled(dir);
		
		if(mParentInterface != null)
		{
			(mParentInterface as UiUsernameMain).SetSelection();
		}

	}


    public DisplayName GetSelectedDisplayNameData()
    {
        // With the top index 4, the record at index 6 is returned, or null past the end.
        int index = GetTopItemIdx() + 2;
        if (mNames.Count > index)
            return mNames[index];
        else
            return null;
    } 

	/// <summary>
	/// For a ui item, return the username of the text
	/// </summary>
	/// <returns></returns>
	public string GetNameUnderSelection()
	{
		int index = GetTopItemIdx() + 2;
		if(index < 0)
			index = 0;
		
		if(mNames.Count > index)
			return mNames[index].Name;

		return null;
	}

	public UiItem GetLoadingItem(string name)
	{
		if(mParentInterface != null)
		{
			
			
			// Each call duplicates a fresh copy of the parent's "TxtNamePart" item for the new
			// entry.
			mNamePart = mParentInterface.DuplicateItem("TxtNamePart");
			
			UiItem newItem = null;
			
			if(mParentInterface != null)
			{
				newItem = mNamePart;
			}
			else
			{
				newItem = mParentInterface.DuplicateItem("TxtUsername");
			}
			
			newItem.SetCenterReg(true);
			newItem.SetVisibility(true);
			newItem.SetPosition(0, 0);
			
			newItem.SetText(name);
			newItem.SetInteractive(true);
			
			return newItem;
		}
		
		return null;
	}

	/// <summary>
	/// Copies this menu's item rectangle into the parent's ItemInfo entry with the duplicated
	/// item's name, so entries take the menu's size; nothing changes if no entry matches.
	/// </summary>
	private void SetItemRect()
	{	
		mNamePart = mParentInterface.DuplicateItem("TxtNamePart");
		
		UiItem newItem = null;
		
		if(mParentInterface != null)
		{
			newItem = mNamePart;
		}
		else
		{
			newItem = mParentInterface.DuplicateItem("TxtUsername");
		}
		
		int i = 0;
		for(; i<mParentInterface._ItemInfo.Length; ++i)
		{
			if(mParentInterface._ItemInfo[i]._Name == newItem.GetName())
				break;
		}
		
		if(i == mParentInterface._ItemInfo.Length)
			return;
		
		mParentInterface._ItemInfo[i]._TextRect = new Rect(_ItemRect.xMin,_ItemRect.yMin,
		                                                   _ItemRect.width, _ItemRect.height);
	}

	public override void ProcessSelected(UiItem item, int index)
	{
		base.ProcessSelected(item, index);

		// Clicking a non-blank text entry at index 2 or more scrolls it into the selection slot:
		// index 5 sets the top index to 3.
		if(index > 1 && item as UiText != null)
		{
            if (((UiText)item).GetText() != string.Empty)
            {
                SetTopItemIdx(index - 2);
                (mParentInterface as UiUsernameMain).SetSelection();
            }
		}
	}

	public void ClearUserData()
	{
		mNames.Clear();
		ClearItems();
	}

	public virtual void AddUserData(DisplayName userdata)
	{
		mNames.Add(userdata);
		UiItem item = AddItem(GetLoadingItem(userdata.Name));
		// Entries are named "data1", "data2" and so on, one number per record added since the last
		// clear.
		item.SetName("data"+mNames.Count);
    }
}
