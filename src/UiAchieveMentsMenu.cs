/// <summary>
/// On selection, marks the parent item selected, so a child click selects its row.
/// </summary>
public class UiAchieveMentsMenu : UiScrollMenu
{
    public override void Start()
    {
        base.Start();
    }

    public override void ProcessSelected(UiItem item, int idx)
    {
        base.ProcessSelected(item, idx);
        SetSelectedItem(item.GetParentItem());
    }
}
