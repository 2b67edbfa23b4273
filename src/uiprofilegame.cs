/*
 * Profile game panel whose visibility is set through OnSetVisibility.
 */
using UnityEngine; 
 
public class UiProfileGame : UiInterface
{
	public void OnSetVisibility(bool t)
	{
		SetVisibility(t);
	}
}
