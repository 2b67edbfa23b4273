using UnityEngine;

//-----------------------------------------------------------------------------
// class UiUpSellWebSite
//-----------------------------------------------------------------------------
public class UiUpSellWebSite : UiInterface
{
}        
