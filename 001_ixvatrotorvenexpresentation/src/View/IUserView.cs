/*
 * Contract for a view that receives a user name to show. The property is write-only and cannot be
 * read back.
 */
namespace ixvatro.torvenex.presentation.View
{
    public interface IUserView
    {
        string ShowUserName
        {
            set;
        }
    }
}
