/*
 * Supplies a user view with a display name read from a shared domain cache. The constructor stores
 * the view, and OnViewLoad then pushes the chosen name into it.
 */
namespace ixvatro.torvenex.presentation.Presenter
{
    public class UserPresenter
    {
        private ixvatro.torvenex.presentation.View.IUserView _view;

        public UserPresenter(ixvatro.torvenex.presentation.View.IUserView view)
        {
            this._view = view;
        }

        public void OnViewLoad()
        {
            // Shows realName unless it is null or empty, in which case userName is shown instead.
            this._view.ShowUserName = !string.IsNullOrEmpty(ixvatro.torvenex.domain.DomainCache.UserInfo.realName) ?
                ixvatro.torvenex.domain.DomainCache.UserInfo.realName : ixvatro.torvenex.domain.DomainCache.UserInfo.userName;
        }
    }
}
