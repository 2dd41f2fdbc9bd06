/*
 * Builds and shows a message box with a title and logo, rich-text paragraphs with hyperlinks, and
 * a row of buttons, either modeless or as a modal dialog. Every static overload obtains a box from
 * the replaceable GetMessageBox delegate and calls ShowCore or ShowDialogCore, which fill the form
 * through SetMessageBox before displaying it. The simpler ShowDialog overloads turn a plain string
 * into one BodyItem and a MessageButtons value into ModalDialogButtons. On load, the form widens
 * to fit its buttons and focuses the accept button.
 */
using System.Windows.Media;

namespace VALNEVIK.Huxley.UI.Framework.Utilities.XMessageBox
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Linq;
	using System.Windows.Forms;
	using DevExpress.Utils;
	using DevExpress.XtraEditors;

	public sealed partial class XMessageBox : Form, IMessageBox
	{
		/// <summary>
		/// The static entry points take their box from this delegate, so assigning another function
		/// substitutes any IMessageBox for every later call.
		/// </summary>
		public static Func<IMessageBox> GetMessageBox = () => new XMessageBox();

		private XMessageBox()
		{
			InitializeComponent();
		}

		public static void Show(string title, List<BodyItem> message, List<ModelessDialogButton> buttons, MessageBoxImage icon = MessageBoxImage.Logo)
		{
			GetMessageBox().ShowCore(title, message, buttons, icon);
		}

		public void ShowCore(string title, List<BodyItem> message, List<ModelessDialogButton> buttons, MessageBoxImage icon = MessageBoxImage.Logo)
		{
			this.SetMessageBox(title, message, buttons.Cast<MessageBoxButtonItemBase>().ToList(), icon);
			// Returns as soon as the form is shown; the form closes later through its buttons,
			// Escape or the close box.
			base.Show();
		}

		public static DialogResult ShowDialog(string message, MessageButtons buttons = MessageButtons.OK, MessageBoxImage icon = MessageBoxImage.Logo)
		{
			// For example, ShowDialog("Saved") becomes the title "Information", one paragraph
			// "Saved" and a single default OK button.
			return XMessageBox.ShowDialog(XMessageBoxAlertType.Information, message, buttons, icon);
		}

		public static DialogResult ShowDialog(XMessageBoxAlertType alertType, string message, MessageButtons buttons = MessageButtons.OK, MessageBoxImage icon = MessageBoxImage.Logo)
		{
			return XMessageBox.ShowDialog(alertType.ToString(), message, buttons, icon);
		}

		public static DialogResult ShowDialog(string title, string message, MessageButtons buttons = MessageButtons.OK, MessageBoxImage icon = MessageBoxImage.Logo)
		{
			return XMessageBox.ShowDialog(title, new List<BodyItem>() { new BodyItem() { Paragraph = message} }, XMessageBox.InitializeButtons(buttons), icon);
        }

		public static DialogResult ShowDialog(string title, List<BodyItem> message, List<ModalDialogButton> buttons, MessageBoxImage icon = MessageBoxImage.Logo)
		{
			return GetMessageBox().ShowDialogCore(title, message, buttons, icon);
		}

		/// <summary>
		/// Modal: blocks until a button with a DialogResult, Escape or the close box ends the
		/// dialog, then disposes the form and returns that result.
		/// </summary>
		public DialogResult ShowDialogCore(string title, List<BodyItem> message, List<ModalDialogButton> buttons, MessageBoxImage icon = MessageBoxImage.Logo)
		{
			this.SetMessageBox(title, message, buttons.Cast<MessageBoxButtonItemBase>().ToList(), icon);
			var result = base.ShowDialog();
			// A form shown with ShowDialog is only hidden when it closes, so it is disposed here
			// and this instance cannot be shown again.
			this.Dispose();
			return result;
		}

		/// <summary>
		/// The first button of each set is the default. Only sets containing Cancel get a cancel
		/// button, so for YesNo the Escape key is left to XMessageBox_KeyUp. An unlisted value
		/// gives an empty list and a box without buttons.
		/// </summary>
		private static List<ModalDialogButton> InitializeButtons(MessageButtons buttons)
		{
			var list = new List<ModalDialogButton>();
			switch (buttons)
			{
				case MessageButtons.OK:
					list.Add(new ModalDialogButton() { Text = "OK", DialogResult = DialogResult.OK, IsDefaultButton = true });
					break;
				case MessageButtons.OKCancel:
					list.Add(new ModalDialogButton() { Text = "OK", DialogResult = DialogResult.OK, IsDefaultButton = true });
					list.Add(new ModalDialogButton() { Text = "Cancel", DialogResult = DialogResult.Cancel, IsCancelButton = true });
					break;
				case MessageButtons.YesNo:
					list.Add(new ModalDialogButton() { Text = "Yes", DialogResult = DialogResult.Yes, IsDefaultButton = true });
					list.Add(new ModalDialogButton() { Text = "No", DialogResult = DialogResult.No});
					break;
				case MessageButtons.RetryCancel:
					list.Add(new ModalDialogButton() { Text = "Retry", DialogResult = DialogResult.Retry, IsDefaultButton = true });
					list.Add(new ModalDialogButton() { Text = "Cancel", DialogResult = DialogResult.Cancel, IsCancelButton = true });
					break;
				case MessageButtons.YesNoCancel:
					list.Add(new ModalDialogButton() { Text = "Yes", DialogResult = DialogResult.Yes, IsDefaultButton = true });
					list.Add(new ModalDialogButton() { Text = "No", DialogResult = DialogResult.No });
					list.Add(new ModalDialogButton() { Text = "Cancel", DialogResult = DialogResult.Cancel, IsCancelButton = true });
					break;
				case MessageButtons.OKIgnoreCancel:
					list.Add(new ModalDialogButton() { Text = "OK", DialogResult = DialogResult.OK, IsDefaultButton = true });
					list.Add(new ModalDialogButton() { Text = "Ignore", DialogResult = DialogResult.Ignore });
					list.Add(new ModalDialogButton() { Text = "Cancel", DialogResult = DialogResult.Cancel, IsCancelButton = true });
					break;
			}

			return list;
		}

		private void SetMessageBox(string title, List<BodyItem> message, List<MessageBoxButtonItemBase> buttons, MessageBoxImage icon)
		{
			// Nothing is cleared first, so this must run once per instance; a second call would
			// append further paragraphs and buttons.
			this.SetTitle(title, icon);
			this.SetBody(message);
			this.SetButtons(buttons);
			this.SetFormProperties();
		}

		private void SetFormProperties()
		{
			// The caption and icon are copied from the first open MDI container form; when none is
			// open, the designer's caption remains.
			var parentForm = Application.OpenForms.OfType<Form>().FirstOrDefault(f => f.IsMdiContainer);
			if (parentForm == null)
			{
				return;
			}
			this.Text = parentForm.Text;
			this.Icon = parentForm.Icon;
		}

		private void SetTitle(string title, MessageBoxImage icon)
		{
			this.lblTitle.Text = title;
			switch (icon)
			{
				case MessageBoxImage.OldLogo:
					this.picLogo.Image = UI.Framework.Properties.Resources.VALNEVIK_logo_small_jpeg;
					break;
				case MessageBoxImage.Lock:
					this.picLogo.Image = UI.Framework.Properties.Resources.Secure_Invoicing_lock;
					break;
				case MessageBoxImage.PaymentSchedule:
					this.picLogo.Image = UI.Framework.Properties.Resources.PaymentSchedule_Announcement_Logo;
					break;
				case MessageBoxImage.T2pOnboarding:
					this.picLogo.Image = UI.Framework.Properties.Resources.TapToPay_onboarding_logo;
					break;
				default:
					this.picLogo.Image = UI.Framework.Properties.Resources.Valnevik_new_logo;
					break;
			}
		}

		private void SetButtons(List<MessageBoxButtonItemBase> buttons)
		{
			for (var i = 0; i < buttons.Count; i++)
			{
				var b = buttons[i];
				var btn = new Button();
				btn.Text = b.Text;
				btn.AutoSize = true;
				btn.Padding = new Padding(12, 0, 12, 0);       
				btn.MinimumSize = new Size(80, 27);
				btn.TabIndex = 10000 + i;

                var modalDialogButton = b as ModalDialogButton;
				if (modalDialogButton != null)
				{
					// On a modal form, clicking a button that has a DialogResult closes the dialog
					// with that result.
					btn.DialogResult = modalDialogButton.DialogResult;
				}

				var modelessDialogButton = b as ModelessDialogButton;
				if (modelessDialogButton != null)
				{
					// Modeless buttons run their action first and close the form afterwards only
					// when CloseAfterActionHandled is set.
					btn.Click += (sender, args) =>
					{
						modelessDialogButton.Action?.Invoke();
						if (modelessDialogButton.CloseAfterActionHandled)
						{
							Close();
						}
					};
				}
	
				this.pnlActions.Controls.Add(btn);
			}
			SetDefaultButtons(buttons);
		}

		private void SetDefaultButtons(List<MessageBoxButtonItemBase> buttons)
		{
			// Buttons are matched by caption, so with duplicate captions the first such button
			// wins. With no IsDefaultButton entry, the first button becomes the accept button.
			var acceptButton = this.pnlActions.Controls.OfType<Button>()
				.FirstOrDefault(b => b.Text == buttons.FirstOrDefault(x => x.IsDefaultButton)?.Text);

			if (acceptButton == null)
			{
				acceptButton = this.pnlActions.Controls.OfType<Button>().FirstOrDefault();
			}

			if (acceptButton != null)
			{
				this.AcceptButton = acceptButton;
				acceptButton.Focus();
			}

			var cancelButton = this.pnlActions.Controls.OfType<Button>()
				.FirstOrDefault(b => b.Text == buttons.FirstOrDefault(x => x.IsCancelButton)?.Text);

			// With no IsCancelButton entry, CancelButton stays null, which lets XMessageBox_KeyUp
			// close the form on Escape.
			if (cancelButton != null)
			{
				this.CancelButton = cancelButton;
			}
		}

		private void SetBody(List<BodyItem> message)
		{
			foreach (var item in message)
			{
				// Each paragraph gets its own wrapping label with HTML formatting enabled, stacked
				// top to bottom in pnlContent with 8 pixels below each.
				var label = new LabelControl();
				label.AllowHtmlString = true;
				label.Appearance.Options.UseTextOptions = true;
				label.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
				label.Margin = new Padding() { Bottom = 8 };

				SetBodyTextWithLinks(item, label);

				this.pnlContent.Controls.Add(label);
			}
		}

		private void SetBodyTextWithLinks(BodyItem item, LabelControl label)
		{
			// This handler opens any clicked link that has a target. Action links carry an empty
			// target and are handled by the per-link handlers added below.
			label.HyperlinkClick += (sender, e) => 
			{
				if (!string.IsNullOrWhiteSpace(e.Link))
				{
					System.Diagnostics.Process.Start(e.Link);
				}
			};

			if (item.Links == null || !item.Links.Any())
			{
				label.Text = item.Paragraph;
				return;
			}

			var labelText = item.Paragraph;
			foreach (var itemLink in item.Links)
			{
				if (string.IsNullOrWhiteSpace(itemLink.LinkText))
				{
					continue;
				}

				// A URL takes precedence over an action, and a link with neither stays plain text.
				if (!String.IsNullOrWhiteSpace(itemLink.LinkUrl))
				{
					// Every occurrence of LinkText is wrapped; for example, "Read the terms" with
					// LinkText "terms" and LinkUrl u becomes "Read the <href=u>terms</href>".
					labelText = labelText.Replace(itemLink.LinkText, $"<href={itemLink.LinkUrl}>{itemLink.LinkText}</href>");
				}
				else if (itemLink.LinkAction != null)
				{					
					labelText = labelText.Replace(itemLink.LinkText, $"<href>{itemLink.LinkText}</href>");
					label.HyperlinkClick += (sender, e) =>
					{
						// Action links are told apart by their visible text, because their href
						// carries no target.
						if (string.IsNullOrWhiteSpace(e.Link) && e.Text == itemLink.LinkText)
						{
							itemLink.LinkAction.Invoke();
						}
					};
				}
			}

			label.Text = labelText;
		}

		private void XMessageBox_KeyUp(object sender, KeyEventArgs e)
		{
			// KeyPreview lets the form see Escape first. When a CancelButton exists, that button
			// handles Escape itself, so this handler only closes boxes without one.
			if(e.KeyCode == Keys.Escape && this.CancelButton == null)
				this.Close();
		}
		private void XMessageBox_Load(object sender, EventArgs e)
		{
			this.AdjustFormWidth();
			// SetDefaultButtons sets focus before the form is visible, so the focus call is queued
			// again to run after Load has finished.
			this.BeginInvoke((MethodInvoker)this.SetFocusOnDefaultButton);
		}

		private void SetFocusOnDefaultButton()
		{
			if (this.AcceptButton is Button defaultButton)
				defaultButton.Focus();
		}

		private void AdjustFormWidth()
		{
			var actionsCombinedWidth = this.pnlActions.Controls.OfType<Button>().Select(x => x.Width + x.Margin.Left + x.Margin.Right).Sum();
			// The form widens only when the buttons overflow both the content panel and the form,
			// and it adds pnlBottom's margins and pnlActions' padding. For example, five 120-pixel
			// buttons with 3-pixel side margins total 630, so a 570-wide form with a narrower
			// content panel grows to 630 + 20 + 20 + 0 + 0 = 670.
			if (actionsCombinedWidth > this.pnlContent.Width && actionsCombinedWidth > this.Width)
                this.Width = actionsCombinedWidth + this.pnlBottom.Margin.Left + this.pnlBottom.Margin.Right + this.pnlActions.Padding.Left + this.pnlActions.Padding.Right;
		}
	}
}
