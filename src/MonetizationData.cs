using System;
using System.Xml.Serialization;

/// <summary>
/// Monetization settings read from content RS_CONTENT/MonetizationData.xml by Init: the promotional
/// prompts of the title screen, the content ids that are free and the registration offer.
/// </summary>
[XmlRoot("MonetizationData")]
public class MonetizationData
{
	[XmlArrayItem("PromptMsg")]
	public PromptMsg[] PromptMessages;

	[XmlArrayItem("ContentID")]
	public string[] FreeContent;

	public RegisterMsg RegisterMessage;

	private static MonetizationData mData = null;
	private static int mNextPrompt = 0;

	public static void Init()
	{
		if (mData == null)
		{
			mData = WsWebService.ServiceCall.ProcessResultValue<MonetizationData>(RsResourceManager.ReadContent("RS_CONTENT/MonetizationData.xml"));
		}
	}

	public static bool IsContentFree(string inContentID)
	{
		return mData != null && mData.FreeContent != null && Array.IndexOf(mData.FreeContent, inContentID) >= 0;
	}

	/// <summary>
	/// The prompts take turns: each call (one per title visit) gives the next one of the list;
	/// null when there are none.
	/// </summary>
	public static PromptMsg GetMonetizationMessagePrompt()
	{
		if (mData == null || mData.PromptMessages == null || mData.PromptMessages.Length == 0)
		{
			return null;
		}

		PromptMsg prompt = mData.PromptMessages[mNextPrompt % mData.PromptMessages.Length];
		mNextPrompt++;
		return prompt;
	}

	/// <summary>
	/// The message offering rewards for registering, with its rewards; null when there is none.
	/// </summary>
	public static RegisterMsg GetMonetizationRegisterMessage()
	{
		return (mData != null) ? mData.RegisterMessage : null;
	}
}
