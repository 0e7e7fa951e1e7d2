/*
 * Declares an internal class with no members, so it is visible only within this assembly.
 */
namespace ixvatro.torvenex.presentation.Presenter
{
    class LeftMenuPresenter
    {
    }
}
