using UnityEngine;

public class UIMoreGamesScroll : UiScrollMenu
{
}
