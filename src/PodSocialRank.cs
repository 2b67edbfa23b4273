/*
 * Pod star-chart board whose clickable and mouse-event child components can be switched on and
 * off. It starts with clicks off, and the tutorial manager turns them back on through
 * DisableStarChart when its UI is destroyed or the tutorial ends. The last instance to wake
 * becomes the static instance. It also handles the latest-achievement service result and applies a
 * loaded rank texture to the board's first material slot.
 */
using System;
using UnityEngine;

public class PodSocialRank : MonoBehaviour
{
	private static PodSocialRank mInstance = null;
	
	private UserRank mCurrentRank = null;
    [NonSerialized] 
    public Texture pCurrentRankTexture = null;
    
	private ObRankBoardClickable mRankBoardClickable = null;
	private MouseEvent mMouseEventScript = null;
	
	public UserRank pCurrentRank { get { return mCurrentRank; } }
	public static PodSocialRank pInstance { get { return mInstance; } }
	public ObRankBoardClickable pRankBoardClickable { get{ return mRankBoardClickable; } }
	public MouseEvent pMouseEventScript { get{ return mMouseEventScript; } }
	
	void Awake()
	{
		mInstance = this;
	}
	
	void Start()
	{
		EnableClick(false);
    }
    
	public void EnableClick(bool inEnable)
	{
		// Child components are looked up lazily and retried on each call until found; missing ones
		// are skipped.
		if (mRankBoardClickable == null)
		{
			ObRankBoardClickable clickable = GetComponentInChildren<ObRankBoardClickable>();
			if(clickable != null)
			{
				mRankBoardClickable = clickable;
			}
		}
		
		if (mMouseEventScript == null)
		{
			MouseEvent mouseEvent = GetComponentInChildren<MouseEvent>();
			if (mouseEvent != null)
			{
				mMouseEventScript = mouseEvent;
			}
		}
		
		if (mRankBoardClickable != null)
		{
			mRankBoardClickable.enabled = inEnable;
		}
		
		if (mMouseEventScript != null)
		{
			mMouseEventScript.enabled = inEnable;
		}
	}
	
	public static void DisableStarChart(bool inDisable)
	{
		// Does nothing when no board exists; the flag is inverted, so false enables clicks.
		if (pInstance != null)
		{
			pInstance.EnableClick(!inDisable);
		}
	}
	
	/// <summary>
	/// Service Event Handler.
	/// </summary>
	public void ServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
		// Only a completed GET_LATEST_USER_ACHIEVEMENT call is acted on; errors and other service
		// types are ignored.
		switch(inType)
		{
			case WsServiceType.GET_LATEST_USER_ACHIEVEMENT:
			{
				switch(inEvent)
				{
					case WsServiceEvent.COMPLETE:
					{
						UserAchievementInfo userAchievementInfo = null;
						if(userAchievementInfo == null)
						{
							mCurrentRank = new UserRank();
							mCurrentRank.RankID = 1;
						}
						DisplaySocialRanks();
					}
					break;
					
					case WsServiceEvent.ERROR:
					{
					}
					break;
					
					default:
					break;
				}
			}
			break;
			
			default:
			break;
		}
	}
	
	private void DisplaySocialRanks()
	{
	}
	
    public void OnTextureLoaded(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inFile)
    {
        // Other load events, errors included, leave the current texture unchanged.
        if (inEvent == RsResourceLoadEvent.COMPLETE)
        {
            Texture tempTex = (Texture)inFile;
            pCurrentRankTexture = tempTex;
            UtUtilities.SetObjectTexture(gameObject, 0, tempTex);
        }
    }
    
	void Update()
	{
	}
}
