// Stand-in for DevExpress.XtraEditors.LabelControl (DevExpress WinForms, not on a public registry),
// built on the Windows Forms LinkLabel. With AllowHtmlString, "<href=url>text</href>" and
// "<href>text</href>" in Text are shown as links whose click raises HyperlinkClick; other tags are
// not interpreted. With Appearance.TextOptions.WordWrap = Wrap the text wraps to the parent's width.
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public class LabelControl : LinkLabel
    {
        private static readonly Regex HrefTag = new Regex("<href(?:=([^>]*))?>(.*?)</href>", RegexOptions.Singleline);

        public LabelControl()
        {
            AutoSize = true;
            Links.Clear();
        }

        public bool AllowHtmlString { get; set; }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public event HyperlinkClickEventHandler HyperlinkClick;

        /// <summary>Gets the text as shown (tags removed); sets the text, parsing links when HTML is allowed.</summary>
        public override string Text
        {
            get => base.Text;
            set
            {
                var shown = value ?? string.Empty;
                var links = new System.Collections.Generic.List<(int Start, int Length, string Href)>();
                if (AllowHtmlString)
                {
                    var plain = new System.Text.StringBuilder();
                    var last = 0;
                    foreach (Match m in HrefTag.Matches(shown))
                    {
                        plain.Append(shown, last, m.Index - last);
                        links.Add((plain.Length, m.Groups[2].Length, m.Groups[1].Value));
                        plain.Append(m.Groups[2].Value);
                        last = m.Index + m.Length;
                    }
                    shown = plain.Append(shown.Substring(last)).ToString();
                }
                base.Text = shown;
                Links.Clear();
                foreach (var link in links)
                {
                    Links.Add(link.Start, link.Length, link.Href);
                }
            }
        }

        protected override void OnLinkClicked(LinkLabelLinkClickedEventArgs e)
        {
            base.OnLinkClicked(e);
            var text = base.Text.Substring(e.Link.Start, e.Link.Length);
            HyperlinkClick?.Invoke(this, new HyperlinkClickEventArgs { Link = (string)e.Link.LinkData, Text = text });
        }

        protected override void OnParentChanged(System.EventArgs e)
        {
            base.OnParentChanged(e);
            if (Parent != null && Appearance.Options.UseTextOptions && Appearance.TextOptions.WordWrap == WordWrap.Wrap)
            {
                MaximumSize = new Size(Parent.ClientSize.Width - Parent.Padding.Horizontal - Margin.Horizontal, 0);
            }
        }
    }
}
