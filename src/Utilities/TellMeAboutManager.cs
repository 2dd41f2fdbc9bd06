/*
 * Loads help topics, as title and URL pairs, for a window area from Help\tma.xml next to the
 * executing assembly. HelpUtility turns the window id, context and offset into a numeric key. That
 * key selects a window element, whose topic children become the entries. The parsed document and
 * each successful result list are cached in static fields for the life of the process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.FileSystem;

namespace VALNEVIK.Huxley.UI.Utilities
{
    public static class TellMeAboutManager
    {
        private const string TELLMEABOUT = "tma.xml";
        private const string HELPFOLDER = "Help";

        private static XmlDocument _tmaXml;
        /// <summary>
        /// Cache keyed by all three lookup arguments. Only successful lookups are stored. A missing
        /// file or window section returns null and is looked up again on the next call.
        /// </summary>
        private static readonly Dictionary<Tuple<WindowID, int, int>, IEnumerable<TellMeAboutEntry>> _tellMeAboutList = new Dictionary<Tuple<WindowID, int, int>, IEnumerable<TellMeAboutEntry>>();

        /// <summary>
        /// Returns the TellMeAbout topics for a given window area.
        /// </summary>
        public static IEnumerable<TellMeAboutEntry> GetTellMeAboutEntries(
            WindowID helpId, int helpContext, int helpWindowOffsetId)
        {
            var helpArguments = Tuple.Create(helpId, helpContext, helpWindowOffsetId);
            if (_tellMeAboutList.ContainsKey(helpArguments))
                return _tellMeAboutList[helpArguments];
            XmlNode tmaNode = GetTellMeAboutWindowSection(helpId, helpContext, helpWindowOffsetId);
            // Null here means no help file, a window key of 0, or no matching window element.
            if (tmaNode == null)
                return null;

            var topics = new List<TellMeAboutEntry>();
            XmlNodeList nodes = tmaNode.SelectNodes("topic");
            if (nodes == null)
                return null;

            foreach (XmlNode node in nodes)
            {
                XmlNode title = node.SelectSingleNode("title");
                XmlNode url = node.SelectSingleNode("url");

                // Topics missing either a title or a url element are skipped.
                if (title != null && url != null)
                {
                    var entry = new TellMeAboutEntry(title.InnerText, url.InnerText);
                    topics.Add(entry);
                }
            }
            _tellMeAboutList.Add(helpArguments,topics);
            return topics;
        }

        private static XmlNode GetTellMeAboutWindowSection(WindowID windowId, int helpContext, int helpWindowOffsetId)
        {
            XmlDocument tmaDoc = GetTMAXML();

            if (tmaDoc == null)
                return null;

            XmlNode xmlNode = tmaDoc.SelectSingleNode("tellmeabout");

            int result = HelpUtility.ConvertWindowInfoToInt(windowId, helpContext, helpWindowOffsetId);

            // A key of 0 is treated as having no help mapping.
            if (result == 0)
                return null;

            // The // axis searches the whole document, whatever the context node is. Window ids
            // carry an underscore prefix, so key 1234 matches a window element with id "_1234".
            return xmlNode.SelectSingleNode("//window[@id = '_" + result + "']");
        }

        private static XmlDocument GetTMAXML()
        {
            // A missing file is not cached, so the existence check repeats on every call.
            if (_tmaXml != null)
                return _tmaXml;

            // CodeBase is a URI, so it is converted to a local path before the directory is taken.
            string folderPath = Assembly.GetExecutingAssembly().CodeBase;
            folderPath = Path.GetDirectoryName(DirectoryUtils.GetPathFromUri(folderPath));
            folderPath = Path.Combine(Path.Combine(folderPath, HELPFOLDER), TELLMEABOUT);
            if (File.Exists(folderPath) == false)
                return null;

            var doc = new XmlDocument();
            try
            {
                doc.Load(folderPath);
                _tmaXml = doc;
            }
            catch (XmlException)
            {
                // Malformed XML surfaces as a UI exception with a parse-error code. Nothing is
                // cached, so the next call tries to load the file again.
                throw new HuxleyUIException(UIExceptionCode.TellMeAboutParseError);
            }

            return doc;
        }
    }


    /// <summary>
    /// Title and URL come from the help file and are fixed at construction. Name stays settable and
    /// is not filled by the loader.
    /// </summary>
    public class TellMeAboutEntry
    {
        public TellMeAboutEntry(string title, string url)
        {
            Title = title;
            URL = url;
        }
        public string Title { get; private set; }
        public string URL { get; private set; }
        public string Name { get; set; }
    }

}
