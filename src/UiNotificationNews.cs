/*
 * Lists marketing news messages in a scroll menu. Enabling the component takes exclusive input,
 * clears the list, shows a loading state and starts a marketing message request. Update polls the
 * static ready flag and, once per enable, builds one row per message or shows the no-messages
 * text. Row icons load asynchronously by image URL. Picking a row opens a description dialog that
 * reports back by SendMessage, and closing disables the component, whose OnDisable releases
 * exclusivity.
 */
using UnityEngine;

public class UiNotificationNews : UiInterface
{
	private UiItem mBtnClose;
	private bool mNewsShown;
	public GameObject _NewsSelObj;
	private ArrayOfMarketingMessage mMarketingMessageData;
	private UiNotificationScroll mNewsScroll;
	private UiItem mBtnNewsTemplate;
	private UiItem [] mNewsItems;
	private UiItem mLoadingGear;
	private UiItem mNoMessagesText;

	public override void Initialize()
	{
		base.Initialize();
		mBtnClose = FindItem("BtnClose");
		mBtnNewsTemplate = FindItem("BtnNewsTemplate");
		mLoadingGear = FindItem("AniLoading");
		mNoMessagesText = FindItem("TxtNoMessages");
		mNewsScroll = GetComponent<UiNotificationScroll>();
	}
	
	public void OnEnable()
	{
		SetExclusive(this, GameSettings.pInstance._MaskTexture);
		if(mNewsScroll != null)
		{
			mNewsScroll.ClearItems();
		}
		ShowNoMessagesText(false);
		ShowLoading(true);
		// Reset before the request so that Update can't show an earlier result. mNewsShown makes
		// Update build the list only once per enable.
		ArrayOfMarketingMessage.pIsReady = false;
		mNewsShown = false;
		MarketingMsgRequest request = new MarketingMsgRequest();
		request.AppInstallID = NtNotificationManager.pInstallID;
		request.ByProductGroup = true;
		ArrayOfMarketingMessage.GetMarketingMessages(request);
	}
	
	private void AddNewsItems()
	{
		mNewsScroll.ClearItems();
		// Indexed like MarketingMessages, so a message index finds its row in the icon callback.
		mNewsItems = new UiItem[mMarketingMessageData.MarketingMessages.Length];
		for(int loopy = 0; loopy < mMarketingMessageData.MarketingMessages.Length; loopy++)
		{
			UiItem newsItem = DuplicateItem(mBtnNewsTemplate);		//Button that was duplicated to open up the news description
			mNewsItems[loopy] = newsItem;						//Store the newly created news item
			newsItem.SetVisibility(true);
			newsItem.SetName("news_" + loopy);
			UiItem messageText = newsItem.FindChildItem("TxtMessage");
			messageText.SetText(mMarketingMessageData.MarketingMessages[loopy].MessageAlert);
			newsItem.SetInteractive(true);
			mNewsScroll.AddItem(newsItem);
		}
	}
	
	private void UpdateNewsItems()
	{
		for(int loopy = 0; loopy < mMarketingMessageData.MarketingMessages.Length; loopy++)
		{
			// Starts one load per message. Messages sharing a URL each start a load, and each
			// completion sets the icon on every row with that URL.
			RsResourceManager.Load(mMarketingMessageData.MarketingMessages[loopy].ImageUrl, IconsBundleLoaded);
		}
	}
	
	public void IconsBundleLoaded(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inFile)
	{
		if(inEvent == RsResourceLoadEvent.COMPLETE)
		{
			// A loaded texture goes to each row whose message asked for that image.
			for(int loopy = 0; loopy < mMarketingMessageData.MarketingMessages.Length; loopy++)
			{
				Texture tex = (Texture) inFile;
				if(mMarketingMessageData.MarketingMessages[loopy].ImageUrl == inURL)
					mNewsItems[loopy].FindChildItem("IconMessage").SetTexture(tex);
			}
		}
		else if(inEvent == RsResourceLoadEvent.ERROR)
		{
			Debug.LogError("Failed to load Marketing Message Image");
		}
	}
	
	public void OnDisable()
	{
		SetExclusive(null, null);
	}
	
	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);
		if(item == mBtnClose)
		{
			// close the news menu
            enabled = false;
		}
	}

	public override void Update()
	{
		base.Update();
		if(ArrayOfMarketingMessage.pIsReady && !mNewsShown)
		{
			mMarketingMessageData = ArrayOfMarketingMessage.pMarketingMessageData;
			ShowLoading(false);
			// A null result or an empty array shows the no-messages text. Either way the loading
			// state has already ended.
			if(mMarketingMessageData != null && mMarketingMessageData.MarketingMessages.Length > 0)
			{
				AddNewsItems();
				UpdateNewsItems();
			}
			else
			{
				ShowNoMessagesText(true);
			}
			mNewsShown = true;
		}
	}
	
	//Called by the menu when a news item is selected
	public void SeletedNewsItem()
	{
		// Rows were added in message order, so the selected index picks the matching message.
		int curNews = mNewsScroll.GetSelectedItemIndex();
		UtDebug.Log("cur news = " + curNews);
		GameObject description = (GameObject) Instantiate(_NewsSelObj);
		UiNotificationDescription notifDescription = description.GetComponent<UiNotificationDescription>();
		// The dialog takes exclusivity, and its buttons message this object back, reaching
		// DescriptionDlgClosed or CloseNewsScreen.
		SetExclusive(notifDescription, GameSettings.pInstance._MaskTexture);
		notifDescription._MessageObject = this.gameObject;
		UiItem descriptionText = notifDescription.FindItem("TxtDescription");
		descriptionText.SetText(mMarketingMessageData.MarketingMessages[curNews].MessageText);

	}
	
	private void DescriptionDlgClosed()
	{
		SetExclusive(null, null);
	}
	
	private void CloseNewsScreen()
	{
		SetExclusive(null, null);
		// Disabling also runs OnDisable, which releases exclusivity again.
		enabled = false;
	}
	
	private void ShowLoading(bool show)
	{
		// Input to this interface stays off while loading shows.
		SetInteractive(!show);
		mLoadingGear.SetVisibility(show);
	}
	
	private void ShowNoMessagesText(bool show)
	{
		mNoMessagesText.SetVisibility(show);
	}
}
