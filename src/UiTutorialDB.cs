/*
 * Shows tutorial messages over the cycle HUD. Show picks a compact or full layout for the text and
 * OK button, pauses the game, and flashes the named HUD buttons. OK starts the next tutorial stage
 * through the game manager.
 */
using UnityEngine;

public class UiTutorialDB : UiInterface
{
	public	UiCycleHUD			_UiCycleHUD;
	public	Vector2				_SmallScale;
	public	Vector2				_SmallBtnOKPosition;
	public	Vector2				_SmallTxtMessagePosition;

	UiItem						mBtnOK								= null;
	UiItem						mTxtMessage							= null;

	UiItem						mItem								= null;
	string[]					mFlashItems							= null;

	/// <summary>
	/// Layout positions captured in Initialize and restored when a highlight item is given.
	/// </summary>
	Vector2						mOriginalBtnOKPosition;
	Vector2						mOriginalTxtMessagePosition;

	public override void Initialize()
	{
		base.Initialize();

		mBtnOK						= FindItem( "BtnOK" );
		mTxtMessage					= FindItem( "TxtMessage" );

		mOriginalBtnOKPosition		= mBtnOK.GetAnchorOffset();
		mOriginalTxtMessagePosition	= mTxtMessage.GetAnchorOffset();
	}

	public override void ProcessClicked( UiItem item )
	{
		base.ProcessClicked( item );

		if(item == mBtnOK)
		{
			CycleGameManager.pInstance.StartTutorialStage();
		}
	}

	public void Show( string text, string uiItem, string[] flashItems )
	{
		mTxtMessage.SetText( text );

		if(!string.IsNullOrEmpty(uiItem))
		{
			mItem = FindItem(uiItem);
		}
		else
		{
			mItem = null;
		}

		mFlashItems			= flashItems;

		// With no highlight item, the OK button and text move to the small positions; otherwise
		// they go back to their originals.
		if(mItem == null)
		{
			mBtnOK.SetPosition( _SmallBtnOKPosition.x, _SmallBtnOKPosition.y );
			mTxtMessage.SetPosition( _SmallTxtMessagePosition.x, _SmallTxtMessagePosition.y );
		}
		else
		{
			mBtnOK.SetPosition( mOriginalBtnOKPosition.x, mOriginalBtnOKPosition.y );
			mTxtMessage.SetPosition( mOriginalTxtMessagePosition.x, mOriginalTxtMessagePosition.y );
		}

		Show( true );
	}

	public override void Show( bool t )
	{
		base.Show( t );
		ControlVisibility( t );

		// Pauses the game while the dialog is shown and resumes it when hidden.
		CycleGameManager.pInstance.PauseGame( t );
	}

	public void ControlVisibility( bool t )
	{
		// While shown, the HUD takes no input and the cursor stays visible; on hide, cursor
		// auto-hide returns with its timer reset.
		_UiCycleHUD.SetInteractive( !t );
		UiCursorManager.SetAutoHide(!t);
		if (!t)
		{
			UiCursorManager.SetHoverAutoHide(true);
			UiCursorManager.pCursorManager.mHideCursorTimer = 0.0f;
		}

		// HUD buttons named in mFlashItems flash while shown and stop on hide; names that are not
		// found are skipped.
		if(mFlashItems != null)
		{
			foreach(string item in mFlashItems)
			{
				UiButton uiItem = (UiButton) _UiCycleHUD.FindItem( item );
				if(uiItem != null)
				{
					if(t)
					{
						uiItem.StartFlashing( 0.50f, -1, true );
					}
					else
					{
						uiItem.StopFlashing();
					}
				}
			}
		}

		// The highlight item shares the dialog's visibility.
		if(mItem != null)
		{
			mItem.SetVisibility( t );
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		_UiCycleHUD	=null;
	}
}
