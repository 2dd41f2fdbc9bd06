/*
 * Holds the hover help for one field on one form, tagged with the country and edition it was built
 * for.
 */
namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    public class HoverHelpEntry
    {
        public HoverHelpEntry(string formId, string fieldId, string countryTag, string editionTag)
        {
            FormId = formId;
            FieldId = fieldId;
            CountryTag = countryTag;
            EditionTag = editionTag;
            // HelpTitle starts empty, while AccessibilityText and HelpText stay null until set.
            HelpTitle = string.Empty;
        }

        public string AccessibilityText { get; set; }
        public string FormId { get; set; }
        public string FieldId { get; set; }
        public string CountryTag { get; set; }
        public string EditionTag { get; set; }
        public string HelpTitle { get; set; }
        public string[] HelpText { get; set; }
    }
}
