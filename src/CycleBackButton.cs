/*
 * Handles the Escape key on the title and in-game screens and performs at most one back action per
 * press. Input is ignored unless a UiLessonMB sits on this object and the title is ready with no
 * generic, high-score or Math Blaster overlay showing; an open IAP dialog or store also swallows
 * the press. Otherwise an open lesson menu goes back through its Prev button. Failing that, the
 * first matching case wins: questionnaire dialog toggle, HUD handling, options close, network
 * error close and finally the exit dialog.
 */
using UnityEngine;

public class CycleBackButton : MonoBehaviour
{	
		
	public	UiTitle					_UiTitle;
	public	UiExitGameDB			_UiExitGameDB;
	public	UiCycleHUD				_UiHUD;
	private	UiLessonMB				mLessonMenu;	
	public   UiConnectionError      _NetError;
	public	UiInGameDB				_InGameDB;
	private UiItem					mPrev; 
	
	void Start()
	{
		mLessonMenu = GetComponent<UiLessonMB>();
		if (mLessonMenu)
		{
			mPrev = mLessonMenu.FindItem ("PrevBtn");
		}
	}
	
	void Update()
	{
		if( mLessonMenu 
		   && _UiTitle._Ready  
		&& UiTitle.mGenericDB==null 
		&& !_UiTitle.pIsHighScoresVisible 
		&& !_UiTitle.IsMathBlasterPageVisible () 
		&& Input.GetKeyDown(KeyCode.Escape) )		
		{		
			if (IAPInfo.pInstance != null && IAPInfo.pInstance.pGenericDB != null) 
			{
				return;
			}

			if ( CycleGameManager.pInstance._IsStoreVisible ) {
				return;
			}

			if (mLessonMenu.GetSelectedMenu () && mLessonMenu.GetSelectedMenu()._Visible)
			{
				mLessonMenu.ProcessClicked (mPrev);
				return;
			}
			else
			{	
				if (_UiHUD.IsQuestionaire)
				{
					if(!_InGameDB._Visible)
						_InGameDB.SetVisibility(true);
					else
						 _InGameDB.CloseDB();
				}
				else if(_UiHUD.OnBackButtonPressed())
				{
				}
                else if( _UiTitle._UiCycleOptions != null && _UiTitle._UiCycleOptions.enabled )
                {
                    // While credits are syncing, the press is consumed but the options panel stays
                    // open.
                    if (!_UiTitle._UiCycleOptions.pIsSyncingCredits)
                        _UiTitle._UiCycleOptions.CloseBtnPressed();
                }
				else if(_NetError._Visible)
				{
					_NetError.CloseDB();
				}
				else if(!_UiTitle._NotInteractive && _UiTitle.enabled && _UiTitle.IsVisible())
				{
					_UiTitle.ShowButtons( false );
					_UiTitle.SetInteractive(false);
					_UiExitGameDB.SetVisibility( true );
				}					
			}	
		}

	}

	void OnDestroy ()
	{
		_UiTitle = null;
		_UiHUD = null;
		_UiExitGameDB = null;
		_NetError = null;
		_InGameDB = null;
	}
}
