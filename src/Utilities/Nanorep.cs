/*
 * A window that fills itself with an embedded browser showing the help page whose address was
 * given to the constructor. Script errors on the page are suppressed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Utilities
{
    public class Nanorep : Form 
    {
        private readonly Uri _uri;
        private IContainer components;
        private WebBrowser defaultWebBrowser;

        public Nanorep(string uri)
        {
            // An address that is not a valid absolute URI throws here, before any controls are
            // created.
            _uri = new Uri(uri);
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Navigation happens on load.
            defaultWebBrowser.Url = _uri;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(Nanorep));
            this.defaultWebBrowser = new WebBrowser();
            this.SuspendLayout();
            // 
            // defaultWebBrowser
            // 
            this.defaultWebBrowser.Dock = DockStyle.Fill;
            this.defaultWebBrowser.Location = new Point(0, 0);
            this.defaultWebBrowser.Margin = new Padding(0);
            this.defaultWebBrowser.MinimumSize = new Size(20, 20);
            this.defaultWebBrowser.Name = "defaultWebBrowser";
            this.defaultWebBrowser.ScriptErrorsSuppressed = true;
            this.defaultWebBrowser.Size = new Size(662, 655);
            this.defaultWebBrowser.TabIndex = 0;
            // 
            // Nanorep
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(662, 655);
            this.Controls.Add(this.defaultWebBrowser);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Nanorep";
            this.Text = "Ask a payroll question";
            this.ResumeLayout(false);

        }
    }
}
