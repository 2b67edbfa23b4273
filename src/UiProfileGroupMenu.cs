/*
 * Builds a toggle menu from profile question list 3. ProfileDataReady clears the menu and makes
 * one copy of the template item per question, attaching a ProfileGroupUserData that holds the
 * question. LoadItem reads the user's stored answer for each item once and marks the item as in
 * when that answer's ID is 32. ProcessSelected flips that flag and writes answer 32 or 33 back to
 * the profile. ProfileDataReady must run first, because LoadItem and ProcessSelected both use the
 * mUserProfile it stores.
 */
using UnityEngine;

public class UiProfileGroupMenu : UiMenu
{
	public GUISkin _AddSkin;
	public GUISkin _RemoveSkin;
	
	public string _TemplateName = "MenuTemplate";
	
	protected UserProfile mUserProfile;
	
	public UiProfileGroupMenu()
	{
	}
	
	public virtual void ProfileDataReady(UserProfile p)
	{
		mUserProfile = p;
		// The template is found by name and only copied, so the template item itself is never
		// added to the menu.
		UiItem templateItem = mParentInterface.FindItem(_TemplateName);
			
		ProfileQuestionList qlist = UserProfile.GetQuestionList(3);
		// A missing list returns before ClearItems, so the existing items and pViewChanged are
		// left as they were.
		if (qlist == null)
		{
			UtDebug.LogWarning("Question list doesn't exist for ID = " + 3);
			return;
		}
		
		ClearItems();
		foreach (ProfileQuestion q in qlist.Questions)
		{
			UiButton item = (UiButton)DuplicateItem(templateItem);
			AddItem(item);
			item.SetVisibility(true);
			
			// polulate the user data
			ProfileGroupUserData userData = new ProfileGroupUserData();
			userData._QData = q;
			item.SetUserData(userData);
			
			// The template's children must stay in this order: child 0 is the label and child 1 is
			// the image.
			UiItem label = item.FindChildItemAt(0);
			label.SetText(q.DisplayText);
			
			UiItem image = item.FindChildItemAt(1);
			image.SetTextureFromURL(q.ImageURL);
			
			// In non-interactive mode only the image is disabled and no skin is set. In
			// interactive mode, unanswered questions get the add skin here, and answered ones get
			// their skin later from LoadItem.
			if (_NotInteractive)
			{
				image.Disable();
			}
			else // get user selection
			{
				ProfileUserAnswer qu = p.FindQuestionAnswer(q.ID);
				if (qu == null)
				{
					item.SetSkin(_AddSkin);
				}
				else
				{
					ProfileAnswer qa = q.GetAnswer(qu.AnswerID);
				}
			}
		}
		
		// This is set once after all items are added; it is the same flag that
		// UiProfileStatusMenu.Update checks before calling LoadItemsInView.
		pViewChanged = true;
	}
	
	public override void LoadItem(UiItem item)
	{
		ProfileGroupUserData userData = (ProfileGroupUserData)item.GetUserData();
		// pLoaded makes repeat calls return early, so the answer is read and the skin chosen only
		// once per item.
		if (userData.pLoaded)
		{
			return;
		}
		userData.pLoaded = true;
		userData.pIsIn = false;
		
		ProfileUserAnswer qu = mUserProfile.FindQuestionAnswer(userData._QData.ID);
		if (qu != null)
		{
			ProfileAnswer qa = userData._QData.GetAnswer(qu.AnswerID);
			// For example, a stored answer of 32 sets pIsIn true and gives the remove skin. Any
			// other answer, or no answer, keeps pIsIn false and gives the add skin.
			if (qa.ID == 32)
			{
				userData.pIsIn = true;
			}
		}
		
		UpdateAnswer(item, userData.pIsIn);
	}
	
	/// <summary>
	/// The remove skin marks an item that is currently in, and the add skin marks one that is out.
	/// </summary>
	void UpdateAnswer(UiItem item, bool isIn)
	{
		UiButton button = (UiButton)item;
		if (button != null)
		{
			if (isIn)
			{
				button.SetSkin(_RemoveSkin);
			}
			else
			{
				button.SetSkin(_AddSkin);
			}
		}
	}
	
	public override void ProcessSelected(UiItem item, int idx)
	{
		base.ProcessSelected(item, idx);
		
		ProfileGroupUserData ud = (ProfileGroupUserData)item.GetUserData();
		
		// The local flag and the skin change as soon as the answer is sent. An item that was in
		// sends 33 and shows add; one that was out sends 32 and shows remove.
		if (ud.pIsIn)
		{
			ud.pIsIn = false;
			mUserProfile.AnswerQuestion(new ProfileUserAnswer(ud._QData.ID, 33));
			UpdateAnswer(item, ud.pIsIn);
		}
		else
		{
			ud.pIsIn = true;
			mUserProfile.AnswerQuestion(new ProfileUserAnswer(ud._QData.ID, 32));
			UpdateAnswer(item, ud.pIsIn);
		}
	}
}
