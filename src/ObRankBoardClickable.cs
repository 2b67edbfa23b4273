/*
 * Clickable that reports inactive whenever any interface holds global exclusivity, besides its
 * usual active flags.
 */
using UnityEngine;
 
public class ObRankBoardClickable : ObClickable
{
	
	public override bool IsActive()
    {
        return !(UiInterface._GlobalExclusiveInt != null
			|| (_UseGlobalActive && !pGlobalActive)
			|| !_Active);
	}
}
