/*
 * Weapon inventory selection type that adds nothing to UiSelect.
 */
using UnityEngine;

public class UiWeaponInventory : UiSelect
{
}        
