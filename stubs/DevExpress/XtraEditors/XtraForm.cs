// Stand-in for DevExpress.XtraEditors.XtraForm and XtraMessageBox (DevExpress WinForms, not on a
// public registry): a plain Windows Forms form, and a message box shown by Windows Forms.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
    }

    public static class XtraMessageBox
    {
        public static DialogResult Show(IWin32Window owner, string text, string caption)
        {
            return MessageBox.Show(owner, text, caption);
        }
    }
}
