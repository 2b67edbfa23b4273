/*
 * A results panel for a monster round. Show makes it visible, plays _Sound on the SFX pool if one
 * is set, and writes the title and three counts into their text items, which Initialize must have
 * found first.
 */
using UnityEngine;

public class UiEndMonsterDB : UiInterface
{
	public float _VisibleTime;
	public AudioClip _Sound = null;
	private UiItem mTxtTitle;
	private UiItem mTxtBlasts;
	private UiItem mTxtCorrectAnsLabel;
	private UiItem mTxtBonusPointsLabel;

	public override void Initialize()
	{
		base.Initialize();
		mTxtTitle = FindItem("TxtTitle");
		mTxtBlasts = FindItem("TxtBlasts");
		mTxtCorrectAnsLabel = FindItem("TxtCorrectAns");
		mTxtBonusPointsLabel = FindItem("TxtBonusPoints");
	}
	
	public void Show(string title, int blasts, int correctAnswers, int bonusPoints)
	{
		SetVisibility(true);
		// A null _Sound just skips the audio.
		if(_Sound != null)
		{
			SnChannel.Play(_Sound, "SFX_Pool", true);
		}
		mTxtTitle.SetText(title);
		mTxtBlasts.SetText(blasts.ToString());
		mTxtCorrectAnsLabel.SetText(correctAnswers.ToString());
		mTxtBonusPointsLabel.SetText(bonusPoints.ToString());
	}
}
