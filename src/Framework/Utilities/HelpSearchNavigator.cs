/*
 * Opens a support search for an exception's code in the web browser, using the New Zealand site
 * for the WPK region and the Australian site for any other.
 */
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    public class HelpSearchNavigator : IHelpSearchNavigator
    {
        private readonly IBrowserUtility _browserUtility;

        private const string NewzealandUrlFormat = "http://help-nz.example/business/support/support-search?q={0}";
        private const string AustralianUrlFormat = "http://help-au.example/business/support/support-search?q={0}";

        public HelpSearchNavigator()
        {
            _browserUtility = new BrowserUtility();
        }

        public HelpSearchNavigator(IBrowserUtility browserUtility)
        {
            _browserUtility = browserUtility;
        }

        public void SearchHelpAndSupportNotes(GeneralException generalException)
        {
            var urlFormat = generalException.ComplianceRegion == ComplianceRegion.WPK ? NewzealandUrlFormat : AustralianUrlFormat;

            //Only search on the code
            var searchUrl = string.Format(urlFormat, generalException.Code);

            _browserUtility.LaunchWebBrowser(searchUrl);
        }
    }
}
