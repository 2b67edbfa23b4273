using UnityEngine;

//----------------------------------------------------------------------
// UiLevelEnd interface

public class UiLevelEnd : UiInterface
{
}
