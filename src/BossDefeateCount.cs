/*
 * Plain record that pairs a theme ID with a count.
 */
using UnityEngine;
using static WsWebService;

public class BossDefeateCount
{
	public int mThemeID;
	public int mCount;
}
