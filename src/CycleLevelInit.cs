/*
 * Loads a named resource bundle at start and marks the level ready when loading ends. On level
 * ready it resets the avatar state and the cycle game.
 */
using UnityEngine;

public class CycleLevelInit : ObStatus
{
	private void Start()
	{
		RsResourceManager.Load(_BundleName, BundleLoadEventHandler);
	}

	private void BundleLoadEventHandler(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inObject)
	{
		if (RsResourceLoadEvent.COMPLETE == inEvent)
		{
			pIsReady = true;
		}
		else if (RsResourceLoadEvent.ERROR == inEvent)
		{
			// An error also marks the level ready, so a failed load does not stall the level.
			pIsReady = true;
		}
	}

	private void OnLevelReady()
	{
		AvAvatar.pState = AvAvatarState.NONE;
		AvAvatar.SetDisplayNameVisible(false);
		CycleGameManager.pInstance.ResetGame();
		CycleGameManager.pInstance.OnLevelReady();
	}

	public string _BundleName;
}
