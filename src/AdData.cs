public enum AdEventType
{
	ON_START,
	RE_ENTER,
	ON_CHILD_DASHBOARD,
	LEVELEND,
	LESSONEND,
	ButtonClicks,
	OnIAPWindowOpened
}

public enum AdLoadStatus
{
	SUCCESS,
	FAIL
}

public enum AdOption
{
	ALL,
	Interstitial,
	OPTION_IMMEDIATE,
	ShowSmallAd
}

public enum AdType
{
	NONE,
	FLURRY
}

/// <summary>
/// The ad settings (AdSettings: weights of the ad types, chance of an ad per event, delay between
/// ads), read from content RS_CONTENT/AdSettings.xml by Init. Ready after Init even when the file
/// is missing; pAdSettings is null then.
/// </summary>
public static class AdData
{
	private static AdSettings mAdSettings = null;
	private static bool mIsReady = false;

	public static AdSettings pAdSettings
	{
		get { return mAdSettings; }
	}

	public static bool pIsReady
	{
		get { return mIsReady; }
	}

	public static void Init()
	{
		if (mIsReady)
		{
			return;
		}

		mAdSettings = WsWebService.ServiceCall.ProcessResultValue<AdSettings>(RsResourceManager.ReadContent("RS_CONTENT/AdSettings.xml"));
		mIsReady = true;
	}
}
