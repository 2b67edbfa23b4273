/*
 * Scroll menu for the news list. A selection marks the touched item's parent row as selected, then
 * tells the owning UiNotificationNews to open that message.
 */
using UnityEngine;

public class UiNotificationScroll : UiScrollMenu
{
	private UiNotificationNews mUiNotificationNews;

	public override void Start()
	{
		base.Start();
		mUiNotificationNews = (UiNotificationNews) mParentInterface;
	}

	public override void ProcessSelected(UiItem item, int idx)
	{
		base.ProcessSelected(item, idx);
		UtDebug.Log("item = " + item.GetName());
		UtDebug.Log("parent = " + item.GetParentItem().GetName());
		SetSelectedItem(item.GetParentItem());
		mUiNotificationNews.SeletedNewsItem();
	}
}
