/*
 * Shows and hides a small, fixed-size "please wait" window while a transaction is reversed. One
 * static instance is created on the first show and reused after that. Hiding keeps the instance
 * alive for the next show.
 */
using System.Drawing;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Utilities
{
    public class ReverseTransactionProgress : Form
    {
        /// <summary>
        /// Shared by the show and hide calls. It is only ever hidden here, never disposed.
        /// </summary>
        private static ReverseTransactionProgress _form;

        public ReverseTransactionProgress()
        {
            InitializeComponent();
        }

        public static void ShowReverseTransactionPleaseWait()
        {
            if (_form == null)
                _form = new ReverseTransactionProgress();

            // Copies the caption and icon of the MDI container form so the wait window carries the
            // main window's title. If several such forms are open, the last one enumerated wins.
            foreach (var form in Application.OpenForms)
            {
                if (((Form)form).IsMdiContainer)
                {
                    _form.Text = ((Form)form).Text;
                    _form.Icon = ((Form)form).Icon;
                }
            }

            _form.Show();
            _form.CenterToScreen();
            _form.BringToFront();

            // Pumps pending messages so the window is painted before control returns to the
            // caller.
            Application.DoEvents();
        }

        public static void HideReverseTransactionPleaseWait()
        {
            if (_form != null)
            {
                _form.Hide();

                // Pumps pending messages so the hidden window leaves the screen before control
                // returns.
                Application.DoEvents();
            }
        }

        #region Windows Form Designer Generated Code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(165, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Prepare reversing transaction... ";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(153, 57);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Please wait!";
            // 
            // ReverseTransactionProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(250, 100);
            this.ControlBox = false;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.MaximumSize = new System.Drawing.Size(258, 134);
            this.MinimumSize = new System.Drawing.Size(258, 134);
            this.Name = "ReverseTransactionProgress";
            this.ShowInTaskbar = false;
            this.Text = "ReverseTransactionProgress";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Windows Form Designer Generated Code

        #region Members

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;

        #endregion Members

        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion Protected Methods
    }
}
