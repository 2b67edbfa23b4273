/// <summary>
/// The slide store's settings (SlideStoreSettings: gem packs, riders, characters, themes, content
/// packs with prices in gems, tab order), read from content RS_CONTENT/SlideStoreSettings.xml by Init.
/// </summary>
public static class PSSlideStoreData
{
	private static SlideStoreSettings mSlideStoreSettings = null;

	public static bool pIsReady
	{
		get { return mSlideStoreSettings != null; }
	}

	public static SlideStoreSettings pSlideStoreSettings
	{
		get { return mSlideStoreSettings; }
	}

	public static void Init()
	{
		if (mSlideStoreSettings == null)
		{
			mSlideStoreSettings = WsWebService.ServiceCall.ProcessResultValue<SlideStoreSettings>(RsResourceManager.ReadContent("RS_CONTENT/SlideStoreSettings.xml"));
		}
	}
}
