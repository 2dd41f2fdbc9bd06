/*
 * Deep-copies a WPF object by writing it to a XAML string with XamlWriter and reading that string
 * back with XamlReader. The result is a separate object graph cast back to the caller's type.
 */
using System.IO;
using System.Windows;
using System.Windows.Markup;
using System.Xml;

namespace VALNEVIK.Huxley.UI.Utilities
{
    public static class XamlHelper
    {
        public static TXaml CloneXamlStuff<TXaml>(TXaml xamlStuff) where TXaml : DependencyObject
        {
            try
            {
                string savedString = System.Windows.Markup.XamlWriter.Save(xamlStuff);
                StringReader stringReader = new StringReader(savedString);
                XmlReader xmlReader = XmlReader.Create(stringReader, new XmlReaderSettings());
                return (TXaml)System.Windows.Markup.XamlReader.Load(xmlReader);
            }
            catch
            {
                // Rethrows the caught exception unchanged, so a write or parse failure reaches the
                // caller with its stack trace intact.
                throw;
            }
        }
    }
}
