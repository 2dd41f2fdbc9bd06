/*
 * Windows Forms dialog for showing an error; the constructor lays out its controls through
 * InitializeComponent.
 */
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    public partial class DisplayErrorForm : Form
    {
        public DisplayErrorForm()
        {
            InitializeComponent();
        }
    }
}
