using UnityEngine;

/// <summary>
/// An edit box whose text is masked (declared with _Type = UiItemType.PASSWORDBOX), drawn with
/// GUI.PasswordField under its name.
/// </summary>
public class UiPasswordBox : UiEditBox
{
	public UiPasswordBox(UiItemInfo info)
		: base(info)
	{
	}

	protected override string DrawField(Rect rect, string text)
	{
		if(mMaxNumCharacters > 0)
			return GUI.PasswordField(rect, text, '*', mMaxNumCharacters);
		return GUI.PasswordField(rect, text, '*');
	}
}
