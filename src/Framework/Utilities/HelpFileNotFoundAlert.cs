/*
 * Shows a modal prompt, used when a local help page is missing, that asks whether to switch to
 * online help. Show builds the dialog, copies the caption and icon of an open MDI container form,
 * runs it modally, disposes it and returns the result. On Yes with the checkbox ticked, the
 * closing handler saves the current user's internet-help preference and clears the context's local
 * cache. The link opens a region-specific user guide PDF from the Help folder beside the assembly,
 * reporting a missing PDF viewer through the message box alert.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.Utilities.FileSystem;
using VALNEVIK.Huxley.Utilities.Win32;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    using EventArgs = System.EventArgs;
    public class HelpFileNotFoundAlert : Form
    {
        private readonly IMessageBoxAlert _messageBoxAlert;
        private readonly IFileSystem _fileSystem;
        private readonly Func<string, Process> _pdfLauncher;

        private IContainer components;
        private Label lblTitleCaption;
        private Panel panel1;
        private Button btnYes;
        private Button btnNo;
        private PictureBox pictureBox1;
        private Panel panel2;
        private Panel panel3;
        private CheckBox chkOnLine;
        private Label lblInfo;
        private LinkLabel lnkARUserGuide;
        private Label lblMessage;

        /// <summary>
        /// Fills the dependencies with default implementations; it is protected, so outside code
        /// reaches the dialog through Show.
        /// </summary>
        protected HelpFileNotFoundAlert(IUIContext context)
            : this(context, new MessageBoxAlert(), Win32Wrapper.LaunchPdf, new FileSystem())
        {            
        }

        /// <summary>
        /// Controls are built before the dependencies are stored; Context is only read later, in
        /// OnLoad and the event handlers.
        /// </summary>
        protected HelpFileNotFoundAlert(IUIContext context,IMessageBoxAlert messageBoxAlert, Func<string, Process> pdfLauncher,IFileSystem fileSystem)
        {
            InitializeComponent();
            Context = context;
            _messageBoxAlert = messageBoxAlert;
            _pdfLauncher = pdfLauncher;
            _fileSystem = fileSystem;
        }

        /// <summary>
        /// The checkbox is hidden without a context and is enabled and pre-ticked only for a
        /// writable context, so a read-only context never has the preference written by the closing
        /// handler.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            chkOnLine.Visible = Context != null;
            chkOnLine.Enabled = Context != null && !Context.IsReadOnly;
            chkOnLine.Checked = Context != null && !Context.IsReadOnly;

            base.OnLoad(e);
        }

        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            // Do nothing else the application crashes
            hevent.Handled = true;
        }

        private IUIContext Context { get; set; }

        /// <summary>
        /// Null when there is no context, which makes the closing handler skip the preference save.
        /// </summary>
        private IUIUser CurrentUser
        {
            get
            {
                if (Context == null) return null;

                return Context.CurrentUser;
            }
        }

        /// <summary>
        /// Returns quietly if the service or the user's preferences can't be obtained. The local
        /// cache is cleared and reset after saving; HelpUtility.DisplayHelp re-reads
        /// UserPreferences.UseInternetHelp from the context right after this dialog closes.
        /// </summary>
        private void SetUseInternetHelpPreference(int userid)
        {
            IUserPreferencesService service = Context.CreateService<IUserPreferencesService>(false);
            if (service == null) return;

            IUserPreferences preferences = service.GetPreferences(userid);
            if (preferences == null) return;

            preferences.UseInternetHelp = true;

            service.SetPreferences(preferences);

            Context.ClearCache(SetType.Local);
            Context.ResetCachedObjects(SetType.Local);
        }

        /// <summary>
        /// Every close other than Yes, including the title-bar close button (Cancel), is turned
        /// into No, which the caller treats as "show no help".
        /// </summary>
        private void HelpFileNotFoundAlertFormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.Yes)
            {
                if (chkOnLine.Checked && CurrentUser != null)
                {
                    SetUseInternetHelpPreference(CurrentUser.Id);
                }
            }
            else
            {
                DialogResult = DialogResult.No;
            }
        }

        private void ARUserGuideLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            var applicationFolder = Path.GetDirectoryName(DirectoryUtils.GetPathFromUri(Assembly.GetExecutingAssembly().CodeBase));
            // The file name ends with the region's enum name, for example ..._UserGuide_NZ.pdf;
            // with no context or region None it falls back to AU.
            string userGuidePath = string.Format("{0}\\Help\\AccountRight_UserGuide_{1}.pdf", applicationFolder,(Context!=null && Context.ComplianceRegion !=ComplianceRegion.None)?Context.ComplianceRegion:ComplianceRegion.AU);

            // A missing guide ends the click silently, with no message.
            if (!_fileSystem.Exist(userGuidePath)) return;

            try
            {
                // The launched process is only disposed, not waited on; a null return from the
                // launcher is tolerated.
                _pdfLauncher(userGuidePath)?.Dispose();

            }
            catch(Win32Exception)
            {
                // A Win32Exception from the launcher is reported as the PDF viewer not being
                // installed; other exceptions propagate.
                _messageBoxAlert.ShowErrorMessage(Languages.HelpUserGuide_PDFViewerNotInstalled);
                
            }
        }

        /// <summary>
        /// Displays a prompt to the user asking if they wish to use Internet Help.
        /// </summary>
        public static DialogResult Show(IUIContext context)
        {
            var dialog = new HelpFileNotFoundAlert(context);

            // Takes the first open form that is an MDI container; without one the dialog keeps its
            // own caption and icon.
            var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.IsMdiContainer);
            if (form != null)
            {
                dialog.Text = form.Text;
                dialog.Icon = form.Icon;
            }

            var result = dialog.ShowDialog();
            // A form shown with ShowDialog is not disposed on close, so it is disposed here before
            // the result is returned.
            dialog.Dispose();
            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Most text, size and position come from the form's resources. The Yes and No buttons
        /// carry their dialog results, Yes is the accept button and No the cancel button, so Enter
        /// and Escape map to them.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(HelpFileNotFoundAlert));
            lblTitleCaption = new Label();
            panel1 = new Panel();
            pictureBox1 = new PictureBox();
            btnYes = new Button();
            btnNo = new Button();
            panel2 = new Panel();
            lnkARUserGuide = new LinkLabel();
            lblMessage = new Label();
            lblInfo = new Label();
            chkOnLine = new CheckBox();
            panel3 = new Panel();
            panel1.SuspendLayout();
            ((ISupportInitialize)pictureBox1).BeginInit();
            panel2.SuspendLayout();
            panel3.SuspendLayout();
            SuspendLayout();
            // 
            // lblTitleCaption
            // 
            resources.ApplyResources(lblTitleCaption, "lblTitleCaption");
            lblTitleCaption.BackColor = Color.Transparent;
            lblTitleCaption.Name = "lblTitleCaption";
            // 
            // panel1
            // 
            panel1.BackColor = Color.White;
            panel1.Controls.Add(pictureBox1);
            panel1.Controls.Add(lblTitleCaption);
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(pictureBox1, "pictureBox1");
            pictureBox1.Image = Properties.Resources.VALNEVIK_logo_small_jpeg;
            pictureBox1.Name = "pictureBox1";
            pictureBox1.TabStop = false;
            // 
            // btnYes
            // 
            btnYes.DialogResult = DialogResult.Yes;
            resources.ApplyResources(btnYes, "btnYes");
            btnYes.Name = "btnYes";
            btnYes.UseVisualStyleBackColor = true;
            // 
            // btnNo
            // 
            btnNo.DialogResult = DialogResult.No;
            resources.ApplyResources(btnNo, "btnNo");
            btnNo.Name = "btnNo";
            btnNo.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            resources.ApplyResources(panel2, "panel2");
            panel2.Controls.Add(lnkARUserGuide);
            panel2.Controls.Add(lblMessage);
            panel2.Controls.Add(lblInfo);
            panel2.Controls.Add(chkOnLine);
            panel2.Name = "panel2";
            // 
            // lnkARUserGuide
            // 
            resources.ApplyResources(lnkARUserGuide, "lnkARUserGuide");
            lnkARUserGuide.Name = "lnkARUserGuide";
            lnkARUserGuide.TabStop = true;
            lnkARUserGuide.LinkClicked += ARUserGuideLinkClicked;
            // 
            // lblMessage
            // 
            resources.ApplyResources(lblMessage, "lblMessage");
            lblMessage.Name = "lblMessage";
            // 
            // lblInfo
            // 
            resources.ApplyResources(lblInfo, "lblInfo");
            lblInfo.Name = "lblInfo";
            // 
            // chkOnLine
            // 
            resources.ApplyResources(chkOnLine, "chkOnLine");
            chkOnLine.Name = "chkOnLine";
            chkOnLine.UseVisualStyleBackColor = true;
            // 
            // panel3
            // 
            panel3.Controls.Add(btnNo);
            panel3.Controls.Add(btnYes);
            resources.ApplyResources(panel3, "panel3");
            panel3.Name = "panel3";
            // 
            // HelpFileNotFoundAlert
            // 
            AcceptButton = btnYes;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnNo;
            Controls.Add(panel2);
            Controls.Add(panel3);
            Controls.Add(panel1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "HelpFileNotFoundAlert";
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            FormClosing += HelpFileNotFoundAlertFormClosing;
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((ISupportInitialize)pictureBox1).EndInit();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            panel3.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
