/*
 * Empty user control: only the designer's default size is set.
 */
using System.Windows.Forms;

namespace ixvatro.torvenex.winform.component.Contorl.UserContorl
{
    public partial class GroupPersonnelList : UserControl
    {
        public GroupPersonnelList()
        {
            InitializeComponent();
        }
    }
}
