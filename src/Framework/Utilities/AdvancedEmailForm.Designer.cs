namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    partial class AdvancedEmailForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.skinStyleManager1 = new VALNEVIK.Huxley.UI.Framework.Skin.SkinStyleManager(this.components);
            this.lblTo = new System.Windows.Forms.Label();
            this.recipientTo = new System.Windows.Forms.TextBox();
            this.bodyTextbox = new System.Windows.Forms.TextBox();
            this.chkUseVersion = new System.Windows.Forms.CheckBox();
            this.btnSend = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTo
            // 
            this.lblTo.AutoSize = true;
            this.lblTo.Location = new System.Drawing.Point(12, 15);
            this.lblTo.Name = "lblTo";
            this.lblTo.Size = new System.Drawing.Size(23, 13);
            this.lblTo.TabIndex = 0;
            this.lblTo.Text = "To:";
            // 
            // recipientTo
            // 
            this.recipientTo.Location = new System.Drawing.Point(60, 12);
            this.recipientTo.Name = "recipientTo";
            this.recipientTo.Size = new System.Drawing.Size(360, 20);
            this.recipientTo.TabIndex = 1;
            // 
            // bodyTextbox
            // 
            this.bodyTextbox.Location = new System.Drawing.Point(12, 41);
            this.bodyTextbox.Multiline = true;
            this.bodyTextbox.Name = "bodyTextbox";
            this.bodyTextbox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.bodyTextbox.Size = new System.Drawing.Size(408, 180);
            this.bodyTextbox.TabIndex = 2;
            // 
            // chkUseVersion
            // 
            this.chkUseVersion.AutoSize = true;
            this.chkUseVersion.Checked = true;
            this.chkUseVersion.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkUseVersion.Location = new System.Drawing.Point(12, 232);
            this.chkUseVersion.Name = "chkUseVersion";
            this.chkUseVersion.Size = new System.Drawing.Size(170, 17);
            this.chkUseVersion.TabIndex = 3;
            this.chkUseVersion.Text = "Include the application version";
            // 
            // btnSend
            // 
            this.btnSend.Location = new System.Drawing.Point(345, 228);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(75, 23);
            this.btnSend.TabIndex = 4;
            this.btnSend.Text = "Send";
            this.btnSend.Click += new System.EventHandler(this.Send_Click);
            // 
            // AdvancedEmailForm
            // 
            this.AcceptButton = this.btnSend;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(432, 263);
            this.Controls.Add(this.btnSend);
            this.Controls.Add(this.chkUseVersion);
            this.Controls.Add(this.bodyTextbox);
            this.Controls.Add(this.recipientTo);
            this.Controls.Add(this.lblTo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AdvancedEmailForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Send error information";
            this.Load += new System.EventHandler(this.AdvancedEmailForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private VALNEVIK.Huxley.UI.Framework.Skin.SkinStyleManager skinStyleManager1;
        private System.Windows.Forms.Label lblTo;
        private System.Windows.Forms.TextBox recipientTo;
        private System.Windows.Forms.TextBox bodyTextbox;
        private System.Windows.Forms.CheckBox chkUseVersion;
        private System.Windows.Forms.Button btnSend;
    }
}
