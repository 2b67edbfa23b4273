/*
 * Selection interface that adds nothing to UiSelect's behavior.
 */
using UnityEngine;

public class UiThemesInventory : UiSelect
{
	
}
