/*
 * Contract for a menu view that exposes its current and previous selection index as read-write
 * integers.
 */
namespace ixvatro.torvenex.presentation.View
{
    public interface ILeftMenuView
    {
        int CurrentSelIndex
        {
            get;
            set;
        }        

        int LastSelIndex
        {
            get;
            set;
        }
    }
}
