/*
 * Sub menu of the favorites profile interface. It registers itself with that parent and moves its
 * up and down buttons along with the menu.
 */
using UnityEngine;

public class UiProfileFavSubMenu : UiProfileMenuBase
{
#region Private members
	private UiProfileFav mProfileUI;
#endregion

#region Private members
	private Vector2 mUpPos;
	private Vector2 mDnPos;
	private Vector2 mOldPos;

#endregion

	public override void Initialize(UiInterface parentUI)
	{
		base.Initialize(parentUI);
		mProfileUI = (UiProfileFav)parentUI;
		mProfileUI.mSubMenu = this;
		// The starting positions are recorded so that SyncControls can shift the buttons by the
		// menu's offset. If _Pos moves from (100,50) to (120,50), both buttons move 20 along x.
		mOldPos = _Pos;
		if(mUpBtn != null)
		{
			mUpPos = mUpBtn.GetPosition();
		}
		if(mDnBtn != null)
		{
			mDnPos = mDnBtn.GetPosition();
		}
	}

	public void SyncControls()
	{
		Vector2 diff = _Pos - mOldPos;
		if(mUpBtn != null)
		{
			mUpBtn.SetPosition(mUpPos.x + diff.x, mUpPos.y + diff.y);
		}
		if(mDnBtn != null)
		{
			mDnBtn.SetPosition(mDnPos.x + diff.x, mDnPos.y + diff.y);
		}
	}

	public override void SetVisibility(bool t)
	{
		base.SetVisibility(t);
		// While this sub menu is visible on the local user's own profile, the main menu is not
		// interactive, and it becomes interactive again when the sub menu is hidden.
		if(mProfileUI != null && mProfileUI.pProfileData.UserID == UserInfo.pInstance.UserID
		   && mProfileUI.mMainMenu != null)
		{
			mProfileUI.mMainMenu.SetInteractive(!t);
		}
	}
}
