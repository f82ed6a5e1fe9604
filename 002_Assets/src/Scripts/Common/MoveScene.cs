/// <summary>
/// Plain holder pairing a MainMenu value with a sub-menu number. BackScene has the same shape but
/// requires the sub-menu.
/// </summary>
public class MoveScene
{
    public MainMenu mainMenu;
    public int subMenu;

    public MoveScene(MainMenu _menu, int _subMenu = 0)
    {
        mainMenu = _menu;
        subMenu = _subMenu;
    }
}
public class BackScene
{
    public MainMenu mainMenu;
    public int subMenu;

    public BackScene(MainMenu _menu, int _subMenu)
    {
        mainMenu = _menu;
        subMenu = _subMenu;
    }
}
