using System;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Monetization settings read from content RS_CONTENT/MonetizationData.xml by Init: the promotional
/// prompts of the title screen and the content ids that are free.
/// </summary>
[XmlRoot("MonetizationData")]
public class MonetizationData
{
	[XmlArrayItem("PromptMsg")]
	public PromptMsg[] PromptMessages;

	[XmlArrayItem("ContentID")]
	public string[] FreeContent;

	private static MonetizationData mData = null;

	public static void Init()
	{
		if (mData != null)
		{
			return;
		}

		string xml = RsResourceManager.ReadContent("RS_CONTENT/MonetizationData.xml");
		if (xml == null)
		{
			return;
		}

		using (StringReader reader = new StringReader(xml))
		{
			mData = (MonetizationData)new XmlSerializer(typeof(MonetizationData)).Deserialize(reader);
		}
	}

	public static bool IsContentFree(string inContentID)
	{
		return mData != null && mData.FreeContent != null && Array.IndexOf(mData.FreeContent, inContentID) >= 0;
	}

	public static PromptMsg GetMonetizationMessagePrompt()
	{
		throw new NotImplementedException("MonetizationData.GetMonetizationMessagePrompt: title prompts after a game (later job)");
	}

	public static RegisterMsg GetMonetizationRegisterMessage()
	{
		throw new NotImplementedException("MonetizationData.GetMonetizationRegisterMessage: register prompts after a game (later job)");
	}
}
