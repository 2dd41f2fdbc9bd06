/*
 * Describes message-box buttons and the contract for showing a box. Modeless buttons run their
 * Action when clicked and then close the box. Modal buttons end the dialog with their
 * DialogResult. IsDefaultButton and IsCancelButton choose the buttons that Enter and Escape
 * trigger.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Framework.Utilities.XMessageBox
{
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
        /// Defaults to true; set it to false to keep the box open after the action runs.
        /// </summary>
        public bool CloseAfterActionHandled { get; set; } = true;
    }

    public class ModalDialogButton : MessageBoxButtonItemBase
    {
        public DialogResult DialogResult { get; set; }        
    }

    public interface IMessageBox
    {
        void ShowCore(string title,
                      List<BodyItem> message,
                      List<ModelessDialogButton> buttons,
                      MessageBoxImage icon = MessageBoxImage.Logo);

        DialogResult ShowDialogCore(string title,
                                    List<BodyItem> message,
                                    List<ModalDialogButton> buttons,
                                    MessageBoxImage icon = MessageBoxImage.Logo);
    }
}
