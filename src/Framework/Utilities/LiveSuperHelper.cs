/*
 * Opens the default web browser at a configured base URL, with the current company file's GUID,
 * name, phone and email added as query parameters. The constructors capture the browser launcher,
 * licence, company record and base URL once. LaunchMPoweredUrl reads the company values when it is
 * called and passes them to the private overload. That overload builds the query and hands the
 * finished URL to the browser utility.
 */
using System.Collections.Specialized;
using System.Web;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    public class LiveSuperHelper
    {
        private readonly IBrowserUtility _browserUtility;
        private readonly IUICompanyFileLicence _companyFileLicence;
        private readonly IUICompanyRecord _company;
        private readonly string _baseUrl;

        /// <summary>
        /// These bracketed names are the query keys. The collection URL-encodes keys and values
        /// together when the query is rendered.
        /// </summary>
        private const string CompanyFileGuid = "learn_more[cfId]";
        private const string CompanyName = "learn_more[business_name]";
        private const string PhoneNumber = "learn_more[phone]";
        private const string Email = "learn_more[email]";

        public LiveSuperHelper(IUIContext context)
            : this(new BrowserUtility(), context)
        {
        }

        public LiveSuperHelper(IBrowserUtility browserUtility, IUIContext context, string baseUrl = null)
        {
            _browserUtility = browserUtility;
            _companyFileLicence = context.CompanyLicence;
            _company = context.Company;
            // An explicit baseUrl, even an empty one, wins over the config value. A blank result
            // turns every later launch into a no-op.
            _baseUrl = baseUrl ?? context.Config.LiveSuperBrowserUrl;
        }

        public void LaunchMPoweredUrl()
        {
            if (string.IsNullOrWhiteSpace(_baseUrl))
            {
                return;
            }

            // Company details are read from the captured records at launch time, not at
            // construction.
            LaunchMPoweredUrl(_baseUrl, _companyFileLicence.DataFileGuid, _company.CompanyName, _company.PhoneNumber, _company.Email);
        }

        private void LaunchMPoweredUrl(string baseUrl, System.Guid? dataFileGuid, string companyName, string phoneNumber,
            string email)
        {
            // Parsing an empty string gives a collection whose ToString renders URL-encoded
            // key=value pairs joined by '&'. Null or empty values are skipped below, so with
            // nothing set the URL ends in a bare '?'.
            NameValueCollection queryString = HttpUtility.ParseQueryString(string.Empty);

            if (dataFileGuid.HasValue)
            {
                queryString[CompanyFileGuid] = dataFileGuid.Value.ToString();
            }

            if (!string.IsNullOrEmpty(companyName))
            {
                queryString[CompanyName] = companyName;
            }

            if (!string.IsNullOrEmpty(phoneNumber))
            {
                queryString[PhoneNumber] = phoneNumber;
            }

            if (!string.IsNullOrEmpty(email))
            {
                queryString[Email] = email;
            }

            var url = string.Format("{0}?{1}", baseUrl, queryString);
            _browserUtility.LaunchWebBrowser(url);
        }
    }
}
