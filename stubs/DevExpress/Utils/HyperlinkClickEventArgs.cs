// Stand-in for DevExpress.Utils.HyperlinkClickEventArgs / HyperlinkClickEventHandler (DevExpress
// WinForms, not on a public registry): the data of a click on an <href> link in HTML-formatted text.
namespace DevExpress.Utils
{
    public delegate void HyperlinkClickEventHandler(object sender, HyperlinkClickEventArgs e);

    public class HyperlinkClickEventArgs : System.EventArgs
    {
        /// <summary>The href value of the clicked link; empty for a bare &lt;href&gt; tag.</summary>
        public string Link { get; set; }

        /// <summary>The visible text of the clicked link.</summary>
        public string Text { get; set; }

        public System.Windows.Forms.MouseEventArgs MouseArgs { get; set; }
    }
}
