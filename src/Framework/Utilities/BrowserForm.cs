/*
 * Shows a web page in a modal dialog and turns the page's script calls into a BrowserPageResult.
 * The WebBrowser's ObjectForScripting is a ScriptInterface whose ok, error and cancel callbacks
 * store a result and close the form. Show records the initial URL, navigates, blocks in ShowDialog
 * and then returns the stored result, or a Cancel result when the page never called back. The auth
 * token and serial number reach the page only while the current page has the same scheme, host and
 * port as that initial URL.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    public class BrowserForm : Form, IBrowserForm
    {
        /// <summary>
        /// Null until a page callback stores an outcome or Show falls back to Cancel; Show returns
        /// whatever it holds.
        /// </summary>
        private BrowserPageResult _pageResult;
        private IContainer components;
        private WebBrowser defaultWebBrowser;
        /// <summary>
        /// Set by Show before navigating, so until Show runs GetForInitialOrigin answers every
        /// request with an empty string.
        /// </summary>
        private Uri _initialUri;

        public BrowserForm(Func<string> getAuthTokenFunc, Func<string> getSerialNumberFunc = null)
        {
            InitializeComponent();

            // The token and serial functions are wrapped so the page gets real values only on the
            // initial origin; with no serial function the interface gets null and answers the page
            // with an empty string.
            defaultWebBrowser.ObjectForScripting = new ScriptInterface(OnOk, OnError, OnCancel,
                () => GetForInitialOrigin(getAuthTokenFunc),
                getSerialNumberFunc == null ? null : (Func<string>)(() => GetForInitialOrigin(getSerialNumberFunc)));
            defaultWebBrowser.ScriptErrorsSuppressed = true;
        }

        public BrowserPageResult Show(string titleCaption, Size clientSize, string initialUrl)
        {
            _initialUri = new Uri(initialUrl);
            defaultWebBrowser.Url = _initialUri;

            ClientSize = clientSize;
            Text = titleCaption;

            // Closing a modal form through Close also ends ShowDialog with Cancel, so the null
            // check keeps a result that OnOk or OnError already stored; only a close with no
            // callback becomes a Cancel result.
            if (ShowDialog() == DialogResult.Cancel && _pageResult == null)
            {
                _pageResult = new BrowserPageResult(BrowserPageResultType.Cancel, null, null);
            }

            return _pageResult;
        }

        private string GetForInitialOrigin(Func<string> valueFunc)
        {
            var currentUri = defaultWebBrowser != null ? defaultWebBrowser.Url : null;
            if (valueFunc == null || currentUri == null || _initialUri == null ||
                Uri.Compare(currentUri, _initialUri, UriComponents.SchemeAndServer, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) != 0)
            {
                return string.Empty;
            }
            return valueFunc();
        }

        private void OnOk(string message)
        {
            _pageResult = new BrowserPageResult(BrowserPageResultType.Ok, message, null);
            Close();
        }


        private void OnError(string code, string message)
        {
            _pageResult = new BrowserPageResult(BrowserPageResultType.Error, message, code);
            Close();
        }

        private void OnCancel()
        {
            _pageResult = new BrowserPageResult(BrowserPageResultType.Cancel, null, null);
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (defaultWebBrowser != null)
            {
                // Prevent a callback being invoked after the browser form has been disposed 
                defaultWebBrowser.Dispose();
                defaultWebBrowser.ObjectForScripting = null;
                defaultWebBrowser = null;
            }

            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(BrowserForm));
            this.defaultWebBrowser = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();

            this.defaultWebBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.defaultWebBrowser.Location = new System.Drawing.Point(0, 0);
            this.defaultWebBrowser.Margin = new System.Windows.Forms.Padding(0);
            this.defaultWebBrowser.MinimumSize = new System.Drawing.Size(15, 16);
            this.defaultWebBrowser.Name = "defaultWebBrowser";
            this.defaultWebBrowser.ScriptErrorsSuppressed = true;
            this.defaultWebBrowser.Size = new System.Drawing.Size(496, 532);
            this.defaultWebBrowser.TabIndex = 0;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(496, 532);
            this.Controls.Add(this.defaultWebBrowser);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "BrowserForm";

            this.ResumeLayout(false);
        }
    }
}
