/*
 * Loading screen that shows a background picture from _Screens and a progress bar that eases
 * toward the progress reported by a UtProgress task tracker. The screen index is static: the first
 * loading screen picks a random picture, and each later one moves to the next, wrapping to 0.
 * Outside the editor it calls a static method on an Android Java class to turn the back button off
 * in Initialize, and turns it back on in OnDestroy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CyclingMadness;

public class UiLoading : UiInterface
{
	AndroidJavaClass        mUnityPlayerExtended;
    UiItem                  mProgressBar;
    float                   mFakeProgress;
    UtProgress              mProgress = new UtProgress();

    public Texture[] _Screens;

    /// <summary>
    /// -1 means no picture has been chosen yet. The value is static, so it carries over between
    /// loading-screen instances.
    /// </summary>
    static public int mCurScreenIdx = -1;

    public override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Destroys the background material that SetTexture marked DontDestroyOnLoad, but only once an
    /// index has been chosen.
    /// </summary>
    public void DestroyResources()
    {
        if ( mCurScreenIdx >= 0 )
        {
            Transform bkg = transform.Find( "BkgLsBackground" );
            MeshRenderer mr = (MeshRenderer)bkg.gameObject.GetComponentInChildren( typeof( MeshRenderer ) );
            Destroy( mr.material );
        }
    }

    public override void Initialize()
    {
		if (!Application.isEditor)
		{
			mUnityPlayerExtended = new AndroidJavaClass("com.LanvaNo.HyperBlast2HD.UnityPlayerActivityExtended");
			mUnityPlayerExtended.CallStatic("DisableBackButton");
		}

        base.Initialize();

        mProgressBar = FindItem( "LsBar" );

        if ( _Screens != null && _Screens.Length > 0 )
        {
            if ( mCurScreenIdx == -1 )
            {   //  Get starting index.
                // Random.Range with int arguments excludes the maximum, so the result runs from 0
                // to Length-1.
                mCurScreenIdx = UnityEngine.Random.Range( 0, _Screens.Length );
            }
            else
            {   //  Get next index.
                // For example, with 3 screens an index of 2 becomes 3 and wraps to 0.
                ++mCurScreenIdx;

                if ( mCurScreenIdx >= _Screens.Length )
                {
                    mCurScreenIdx = 0;
                }
            }

            SetTexture( _Screens[mCurScreenIdx] );
        }

        UiItem txt = FindItem( "TxtLoading" );
        // Reloads the label from its item's text ID, with its stored text as the default.
        txt.SetTextByID( txt.mItemInfo._TextID, txt.mItemInfo._Text );
    }

    void SetTexture( Texture inTexture )
    {
        Transform bkg = transform.Find( "BkgLsBackground" );

        UtUtilities.SetObjectTexture( bkg.gameObject, 0, inTexture );

        MeshRenderer mr = (MeshRenderer)bkg.gameObject.GetComponentInChildren( typeof( MeshRenderer ) );
        // The material outlives scene loads, which is why DestroyResources has to destroy it
        // explicitly.
        DontDestroyOnLoad( mr.material );
    }

    public override void Update()
    {
        base.Update();

        UpdateProgress();
    }

    void UpdateProgress()
    {
        mProgress.Recalculate();

        // Covers 5% of the remaining gap each frame. From 0 toward 1 the bar reads 0.05, then
        // 0.0975, so it lags behind real progress and depends on frame rate.
        mFakeProgress = Mathf.Lerp( mFakeProgress, mProgress.pProgress, 0.05f );
        // Only the x scale follows progress; y keeps its current value.
        mProgressBar.SetScale( mFakeProgress, mProgressBar.GetScale().y );
    }

    void AddTask( string inTask )
    {
        mProgress.AddTask( inTask );
    }

    /// <summary>
    /// The pair holds the task name and its new value.
    /// </summary>
    void UpdateTask( KeyValuePair<string, float> inUpdate )
    {
        mProgress.UpdateTask( inUpdate.Key, inUpdate.Value );
    }

    public override void OnDestroy()
    {
		if (!Application.isEditor)
		{
			mUnityPlayerExtended.CallStatic("EnableBackButton");
		}
    }
}
