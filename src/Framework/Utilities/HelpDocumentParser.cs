/*
 * Turns a help XML document into hover-help entries keyed by field id, keeping only content that
 * applies to the configured country and edition. Read selects every applicable field element
 * anywhere under the root. It flattens each field's title, tooltip and access children into plain
 * strings through a recursive text walk, then builds one HoverHelpEntry per usable field. The same
 * country and edition filter is applied to whole fields and to every nested element inside their
 * text, so parts of a sentence can be dropped per market. The form, country and edition values
 * given to the constructor are copied onto every entry produced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    internal class HelpDocumentParser
    {
        private readonly string _formId;
        private readonly string _countryTag;
        private readonly string _editionTag;
        /// <summary>
        /// Only elements with these local names contribute text; any other element is skipped along
        /// with everything inside it.
        /// </summary>
        private static readonly HashSet<string> BranchNodes = new HashSet<string> { "field", "title", "tooltiptext", "access", "ph", "emphasis" };

        public HelpDocumentParser(string formId, string countryTag, string editionTag)
        {
            _formId = formId;
            _countryTag = countryTag;
            _editionTag = editionTag;
        }

        public IDictionary<string, HoverHelpEntry> Read(XDocument helpDocument)
        {
            var helpMessageEntries = new Dictionary<string, HoverHelpEntry>();
            // A null document, or one without a root, yields an empty dictionary rather than an
            // exception.
            if (helpDocument == null || helpDocument.Root == null)
            {
                return helpMessageEntries;
            }

            // ToArray runs the query once, so each field is parsed a single time; missing tooltips
            // become an empty sequence and missing access text falls back to the title.
            var fieldIdMappings = (from field in helpDocument.Root.Descendants("field")
                                   where IsApplicableToCountryAndEdition(field)
                                   let id = ParseAttribute(field.Attribute("id"))
                                   let title = ParseElement(field.Element("title"))
                                   let tooltips = ParseElements(field.Elements("tooltiptext"))
                                   let access = ParseElement(field.Element("access"))
                                   select new
                                   {
                                       ID = id,
                                       Title = title,
                                       ToolTips = tooltips ?? Enumerable.Empty<string>(),
                                       Accessibility = access ?? title
                                   }).ToArray();

            foreach (var fieldKey in fieldIdMappings)
            {
                var fieldId = fieldKey.ID;
                var title = fieldKey.Title;
                var toolTips = fieldKey.ToolTips.ToArray();
                var acc = fieldKey.Accessibility;

                // A field needs an id and either some tooltip text or accessibility text; because
                // accessibility falls back to the title, a field with only a title still
                // qualifies.
                if (fieldId != null && (toolTips.Any() || !string.IsNullOrEmpty(acc)))
                {
                    var entry = new HoverHelpEntry(_formId, fieldId, _countryTag, _editionTag) { HelpTitle = title, HelpText = toolTips, AccessibilityText = acc };
                    // When several fields share an id, the first in document order is kept and
                    // later ones are ignored.
                    if (!helpMessageEntries.ContainsKey(fieldId))
                    {
                        helpMessageEntries.Add(fieldId, entry);
                    }
                }
            }
            return helpMessageEntries;
        }

        private bool IsApplicableToCountryAndEdition(XElement element)
        {
            var country = GetAttribute(element, "country");
            var product = GetAttribute(element, "product");
            return IsApplicableToCountry(country) && IsApplicableToEdition(product);
        }

        private bool IsApplicableToCountry(string countries)
        {
            if (countries == null)
            {
                return true; //tag not present, applicable to all countries
            }
            // The attribute is present but no country was configured, so restricted content is
            // excluded.
            if (string.IsNullOrWhiteSpace(_countryTag))
            {
                return false;
            }
            // Matching is a case-insensitive substring test, so a tag of "GB" matches a country
            // attribute of "gb,ie" at index 0.
            return countries.IndexOf(_countryTag, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private bool IsApplicableToEdition(string products)
        {
            if (products == null)
            {
                return true; //tag not present, applicable to all editions
            }
            if (string.IsNullOrWhiteSpace(_editionTag))
            {
                return false;
            }
            // Same substring rule as the country check, applied to the configured edition.
            return products.IndexOf(_editionTag, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private static string ParseAttribute(XAttribute attribute)
        {
            return attribute == null ? null : attribute.Value;
        }

        private IEnumerable<string> ParseElements(IEnumerable<XElement> elements)
        {
            if (elements == null)
            {
                return null;
            }

            return from element in elements
                   let value = ParseElement(element)
                   where value != null
                   select value;
        }

        //parse the help text but ignore elements that are not applicable for this country or edition
        private string ParseElement(XElement element)
        {
            if (element == null)
            {
                return null;
            }
            var str = new StringBuilder();
            ParseHelpTextNode(str, element);

            var result = str.ToString();
            // Whitespace-only text is returned as null so callers treat it as absent.
            return string.IsNullOrWhiteSpace(result) ? null : result;
        }

        private void ParseHelpTextNode(StringBuilder value, XElement element)
        {
            // The element itself is tested too, so a title or tooltip carrying a non-matching
            // country or product attribute contributes no text at all.
            if (!IsApplicableToCountryAndEdition(element) || !IsBranchNode(element))
            {
                return; //skip
            }

            // Children are visited in document order and their text is concatenated directly, with
            // no separator added between nodes.
            foreach (var node in element.Nodes())
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    ParseHelpTextNode(value, (XElement)node);
                }
                if (node.NodeType == XmlNodeType.Text)
                {
                    value.Append(((XText)node).Value);
                }
            }
        }

        private static bool IsBranchNode(XElement element)
        {
            return BranchNodes.Contains(element.Name.LocalName);
        }

        private static string GetAttribute(XElement element, string name)
        {
            XAttribute attribute = element.Attribute(name);
            return attribute == null ? null : attribute.Value;
        }
    }
}
