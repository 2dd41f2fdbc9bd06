namespace VALNEVIK.Huxley.UI.Framework.Utilities.XMessageBox
{
	partial class XMessageBox
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel pnlTitle;
		private System.Windows.Forms.PictureBox picLogo;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.FlowLayoutPanel pnlContent;
		private System.Windows.Forms.FlowLayoutPanel pnlActions;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.TableLayoutPanel pnlBottom;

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
			this.pnlTitle = new System.Windows.Forms.Panel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.lblTitle = new System.Windows.Forms.Label();
			this.picLogo = new System.Windows.Forms.PictureBox();
			this.pnlContent = new System.Windows.Forms.FlowLayoutPanel();
			this.pnlActions = new System.Windows.Forms.FlowLayoutPanel();
			this.pnlBottom = new System.Windows.Forms.TableLayoutPanel();
			this.pnlTitle.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
			this.pnlBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlTitle
			// 
			this.pnlTitle.AutoSize = true;
			this.pnlTitle.BackColor = System.Drawing.Color.White;
			this.pnlTitle.Controls.Add(this.tableLayoutPanel1);
			this.pnlTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlTitle.Location = new System.Drawing.Point(0, 0);
			this.pnlTitle.MaximumSize = new System.Drawing.Size(0, 100);
			this.pnlTitle.MinimumSize = new System.Drawing.Size(0, 100);
			this.pnlTitle.Name = "pnlTitle";
			this.pnlTitle.Size = new System.Drawing.Size(554, 100);
			this.pnlTitle.TabIndex = 3;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 140F));
			this.tableLayoutPanel1.Controls.Add(this.lblTitle, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.picLogo, 1, 0);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(554, 100);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// lblTitle
			// 
			this.lblTitle.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblTitle.AutoEllipsis = true;
			this.lblTitle.AutoSize = true;
			this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F);
			this.lblTitle.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.lblTitle.Location = new System.Drawing.Point(3, 38);
			this.lblTitle.Margin = new System.Windows.Forms.Padding(3);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Padding = new System.Windows.Forms.Padding(37, 0, 0, 0);
			this.lblTitle.Size = new System.Drawing.Size(156, 24);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Message title";
			// 
			// picLogo
			// 
			this.picLogo.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.picLogo.Image = UI.Framework.Properties.Resources.Valnevik_new_logo;
			this.picLogo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.picLogo.Location = new System.Drawing.Point(445, 14);
			this.picLogo.Margin = new System.Windows.Forms.Padding(3, 3, 37, 3);
			this.picLogo.Name = "picLogo";
			this.picLogo.Size = new System.Drawing.Size(72, 72);
			this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.picLogo.TabIndex = 3;
			this.picLogo.TabStop = false;
			// 
			// pnlContent
			// 
			this.pnlContent.AutoSize = true;
			this.pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlContent.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.pnlContent.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.pnlContent.Location = new System.Drawing.Point(0, 100);
			this.pnlContent.Name = "pnlContent";
			this.pnlContent.Padding = new System.Windows.Forms.Padding(40, 16, 40, 0);
			this.pnlContent.Size = new System.Drawing.Size(554, 53);
			this.pnlContent.TabIndex = 0;
			this.pnlContent.WrapContents = false;
			// 
			// pnlActions
			// 
			this.pnlActions.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.pnlActions.AutoSize = true;
			this.pnlActions.Location = new System.Drawing.Point(247, 19);
			this.pnlActions.MinimumSize = new System.Drawing.Size(60, 30);
			this.pnlActions.Name = "pnlActions";
			this.pnlActions.Size = new System.Drawing.Size(60, 30);
			this.pnlActions.TabIndex = 0;
			this.pnlActions.WrapContents = false;
			// 
			// pnlBottom
			// 
			this.pnlBottom.ColumnCount = 1;
			this.pnlBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.pnlBottom.Controls.Add(this.pnlActions, 0, 0);
			this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlBottom.Location = new System.Drawing.Point(0, 153);
			this.pnlBottom.Margin = new System.Windows.Forms.Padding(20);
			this.pnlBottom.Name = "pnlBottom";
			this.pnlBottom.RowCount = 1;
			this.pnlBottom.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.pnlBottom.Size = new System.Drawing.Size(554, 68);
			this.pnlBottom.TabIndex = 1;
			// 
			// XMessageBox
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.ClientSize = new System.Drawing.Size(554, 221);
			this.Controls.Add(this.pnlContent);
			this.Controls.Add(this.pnlTitle);
			this.Controls.Add(this.pnlBottom);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(570, 39);
			this.Name = "XMessageBox";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "{MessageBox.Caption}";
			this.Load += new System.EventHandler(this.XMessageBox_Load);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.XMessageBox_KeyUp);
			this.pnlTitle.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
			this.pnlBottom.ResumeLayout(false);
			this.pnlBottom.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
