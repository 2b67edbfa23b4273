using System;
using UnityEngine;

/// <summary>
/// Base of the profile's choice menus (gender, country, mood, favourites): a menu at _Pos with
/// up/down arrow buttons ("BtnUp", "BtnDown") listing the answers of profile question _QuestionID
/// (rows from the parent's "AnswerTemplate"); the user's answer is the selected row, and on the
/// own profile choosing a row answers the question.
/// </summary>
public class UiProfileMenuBase : UiMenu
{
	public Vector2 _Pos;
	public int _QuestionID;

	protected UiItem mUpBtn;
	protected UiItem mDnBtn;
	protected UserProfile mProfile;
	protected bool mEditable;

	public override void Initialize(UiInterface parentUI)
	{
		base.Initialize(parentUI);
		mUpBtn = parentUI.FindItem("BtnUp");
		mDnBtn = parentUI.FindItem("BtnDown");
	}

	public void EnableEdit(bool t)
	{
		mEditable = t;
	}

	public virtual void ProfileDataReady(UserProfile p)
	{
		mProfile = p;
		ProfileQuestionList list = UserProfile.GetQuestionList(1);
		ProfileQuestion question = (list == null) ? null : Array.Find(list.Questions, q => q.ID == _QuestionID);
		if (question == null)
		{
			return;
		}
		ClearItems();
		ProfileUserAnswer answer = p.FindQuestionAnswer(_QuestionID);
		foreach (ProfileAnswer a in question.Answers)
		{
			UiItem item = DuplicateItem(mParentInterface.FindItem("AnswerTemplate"));
			item.SetVisibility(true);
			item.SetText(a.DisplayText);
			item.SetUserDataInt(a.ID);
			item.SetInteractive(mEditable);
			if (answer != null && answer.AnswerID == a.ID)
			{
				SetSelectedItem(item);
			}
		}
	}

	public override void ProcessSelected(UiItem item, int idx)
	{
		if (!mEditable || mProfile == null)
		{
			return;
		}
		base.ProcessSelected(item, idx);
		mProfile.AnswerQuestion(new ProfileUserAnswer(_QuestionID, item.GetUserDataInt()));
	}
}
