using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Fills the year, month and day pickers of a birth-date form from template items: the last
/// numOfYears years (newest first), the twelve months in order, and the days of the chosen month.
/// </summary>
public class DateMenu
{
	private UiYearMenu mYearMenu;
	private UiMonthMenu mMonthMenu;
	private UiDateMenu mDateMenu;
	private UiItem mDayTemplate;

	public DateMenu(UiInterface owner, UiYearMenu yearMenu, UiMonthMenu monthMenu, UiDateMenu dateMenu, UiItem yearTemplate, UiItem monthTemplate, UiItem dayTemplate, int numOfYears)
	{
		mYearMenu = yearMenu;
		mMonthMenu = monthMenu;
		mDateMenu = dateMenu;
		mDayTemplate = dayTemplate;

		DateTime today = DateTime.Today;
		mYearMenu.ClearItems();
		for (int i = 0; i < numOfYears; i++)
			AddEntry(mYearMenu, yearTemplate, "YearItem_", (today.Year - i).ToString());
		mYearMenu.SetSelectedItem(mYearMenu.FindItemAt(0));

		mMonthMenu.ClearItems();
		for (int m = 1; m <= 12; m++)
			AddEntry(mMonthMenu, monthTemplate, "MonthItem_", CultureInfo.InvariantCulture.DateTimeFormat.GetMonthName(m));
		mMonthMenu.SetSelectedItem(mMonthMenu.FindItemAt(today.Month - 1));

		OnDateChange(today.Year, today.Month, today.Day);
	}

	/// <summary>
	/// Rebuilds the day list for the month and selects the given day, or the month's last day
	/// when the month is shorter.
	/// </summary>
	public void OnDateChange(int year, int month, int day)
	{
		int days = DateTime.DaysInMonth(year, month);
		mDateMenu.ClearItems();
		for (int d = 1; d <= days; d++)
			AddEntry(mDateMenu, mDayTemplate, "DayItem_", d.ToString());
		mDateMenu.SetSelectedItem(mDateMenu.FindItemAt(Mathf.Clamp(day, 1, days) - 1));
	}

	/// <summary>
	/// A copy of the template named prefix + text (the form tells the lists' items apart by it).
	/// </summary>
	private void AddEntry(UiMenu menu, UiItem template, string prefix, string text)
	{
		UiItem item = menu.DuplicateItem(template);
		item.SetName(prefix + text);
		item.SetText(text);
		item.SetVisibility(true);
	}
}
