/// <summary>
/// Maps back navigation for the guild screens: from the guild list it returns to the battle main
/// menu, otherwise it uses the base behaviour.
/// </summary>
public class GuildMenuLogic : BaseMenuLogic
{
    public static GuildMenuLogic Instance = null;

    private void Awake()
    {
        Instance = this;
    }

    public override void BackMenu()
    {
        switch ((GuildMenu)MenuLogic.Instance.CurrentSub)
        {
            case GuildMenu.GuildList:
                MenuLogic.Instance.SetMenu(MainMenu.Battle);
                break;
            default:
                base.BackMenu();
                break;
        }
    }
}
