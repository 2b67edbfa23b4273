/// <summary>
/// Username menu that adds nothing to its base class's initialization.
/// </summary>
public class UiUsernameThirdMenu : UiUsernameMenuBase
{
    public UiUsernameThirdMenu()
    {

    }

    public override void Initialize(UiInterface parentInt)
    {
        base.Initialize(parentInt);
    }
}
