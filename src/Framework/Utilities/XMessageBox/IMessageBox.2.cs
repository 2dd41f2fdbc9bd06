using System.Collections.Generic;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Framework.Utilities.XMessageBox
{
	/// <summary>
	/// ShowCore takes modeless buttons and returns nothing, while ShowDialogCore takes modal
	/// buttons and returns the chosen DialogResult.
	/// </summary>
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
