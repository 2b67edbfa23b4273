using UnityEngine;

//----------------------------------------------------------------------
// Ui interface class

public class UiStartupSplash : UiInterface
{
}
