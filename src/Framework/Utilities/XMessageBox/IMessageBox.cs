using System;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Framework.Utilities.XMessageBox
{
    /// <summary>
    /// Common data for both button kinds; the dialog matches default and cancel buttons by Text.
    /// </summary>
    public abstract class MessageBoxButtonItemBase
    {
        public string Text { get; set; }
        public bool IsDefaultButton { get; set; }
        public bool IsCancelButton { get; set; }
    }

    public class ModelessDialogButton : MessageBoxButtonItemBase
    {
        public Action Action { get; set; }
        /// <summary>
        /// True by default, so a modeless button closes the dialog after its action.
        /// </summary>
        public bool CloseAfterActionHandled { get; set; } = true;
    }

    public class ModalDialogButton : MessageBoxButtonItemBase
    {
        public DialogResult DialogResult { get; set; }        
    }
}
