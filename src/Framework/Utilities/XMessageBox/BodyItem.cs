/*
 * One paragraph of message-box body text plus the links to mark inside it. A link with a URL opens
 * that URL; a link without one runs its action when clicked.
 */
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Framework.Utilities.XMessageBox
{
	public class BodyItem
    {
        public string Paragraph { get; set; }
        public List<LinkItem> Links { get; set; } = new List<LinkItem>();
    }

    public class LinkItem
    {
        public string LinkText { get; set; }
        public string LinkUrl { get; set; }
        public System.Action LinkAction { get; set; }
    }
}
