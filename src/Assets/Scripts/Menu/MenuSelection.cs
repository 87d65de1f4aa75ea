/*
 * Lists the main menu choices: play, credits or quit.
 */
namespace Assets.Scripts.Menu
{
    public enum MenuSelection
    {
        Play,

        Credits,

        Quit
    }
}
