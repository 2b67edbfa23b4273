/// <summary>
/// User data of a row showing a MessageInfo (gifts list): Load shows the gift's message text.
/// </summary>
public class UiMessageInfoUserData : UiItemUserData
{
	public MessageInfo _MessageInfo;

	public void Load()
	{
		string text;
		TaggedMessageHelper.Match(_MessageInfo.Data).TryGetValue("Message", out text);
		_Item.SetText(text ?? string.Empty);
	}
}
