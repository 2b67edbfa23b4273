/*
 * Plays flip-book animations on a UI item. Play picks an animation by index or name, resets the
 * frame and timer, and shows the first frame. UpdateItem then advances frames as time passes, and
 * ShowFrame swaps the item's texture. Loops are counted only when the last frame wraps. When the
 * count reaches zero, the item freezes on its final frame and the owning interface gets OnAnimEnd.
 */
using System;
using UnityEngine;

/// <summary>
/// A flip-book item (declared with _Type = UiItemType.ANIM2D and _AnimInfo frames): Play shows the
/// frames of one animation in turn; when its loops run out the interface hears OnAnimEnd.
/// </summary>
public class UiAnim2D : UiItem
{
	protected UiAnimInfo[]	mAnims;
	protected int			mAnimIdx;
	protected int			mLoops			= -1;
	protected float			mFrameTime		= 0.1f;
	protected int			mFrame;
	protected float			mTimer;
	protected bool			mPlaying;

	public UiAnim2D(UiItemInfo info)
		: base(info)
	{
		mAnims = info._AnimInfo;
	}

	public void Initialize(UiAnimInfo[] anims, float x, float y, int priority)
	{
		mItemInfo._AnimInfo	= anims;
		mAnims				= anims;
		mPosition			= new Vector2(x, y);
		mPriority			= priority;
		mPlaying			= false;
	}

	public void Play()
	{
		Play(mAnimIdx, -1, mFrameTime);
	}

	/// <summary>
	/// loops -1 plays until Stop.
	/// </summary>
	public void Play(int animIdx, int loops, float frameTime)
	{
		mAnimIdx	= animIdx;
		mLoops		= loops;
		mFrameTime	= frameTime;
		mFrame		= 0;
		mTimer		= 0;
		mPlaying	= true;
		ShowFrame();
	}

	/// <summary>
	/// Plays the animation of that name (UiAnimInfo._Name).
	/// </summary>
	public void Play(string animName, int loops, float frameTime)
	{
		int idx = mAnims == null ? -1 : Array.FindIndex(mAnims, a => a != null && a._Name == animName);
		if(idx < 0)
		{
			UtDebug.LogWarning("UiAnim2D " + mName + " has no animation " + animName);
			return;
		}
		Play(idx, loops, frameTime);
	}

	public void Stop()
	{
		mPlaying = false;
	}

	UiAnimInfo GetAnim()
	{
		return mAnims != null && mAnimIdx >= 0 && mAnimIdx < mAnims.Length ? mAnims[mAnimIdx] : null;
	}

	void ShowFrame()
	{
		Texture[] frames = GetAnim()?._Bitmaps;
		if(frames != null && mFrame < frames.Length)
			mTexture = frames[mFrame];
	}

	public override void UpdateItem()
	{
		base.UpdateItem();
		UiAnimInfo anim = GetAnim();
		if(!mPlaying || anim == null)
			return;
		// The frame count is _Length, or the number of bitmaps when _Length is zero or less;
		// frames past the bitmaps keep the last texture shown.
		int length = anim._Length;
		if(length <= 0 && anim._Bitmaps != null)
			length = anim._Bitmaps.Length;
		if(length <= 0)
			return;
		mTimer += Time.deltaTime;
		// Catches up several frames when a long delta covers more than one frame time, carrying
		// the remainder in mTimer; a frame time of zero or less never advances.
		while(mPlaying && mFrameTime > 0 && mTimer >= mFrameTime)
		{
			mTimer -= mFrameTime;
			mFrame++;
			if(mFrame >= length)
			{
				mFrame = 0;
				// -1 is never decremented, so it never ends; loops 1 over 3 frames shows 0, 1, 2,
				// wraps, drops to 0 and stops on frame 2.
				if(mLoops > 0)
					mLoops--;
				if(mLoops == 0)
				{
					mPlaying = false;
					mFrame = length - 1;
					ShowFrame();
					if(pInterface != null)
						pInterface.OnAnimEnd(this, mAnimIdx);
					return;
				}
			}
			ShowFrame();
		}
	}
}
