namespace VALNEVIK.Huxley.UI.Utilities
{
    using System;
    using System.Globalization;
    using API.Base;
    using VALNEVIK.Huxley.API.Configuration;
    using Resources;

    /// <summary>
    /// Utilities for using the global localisation resource file collection.
    /// </summary>
    /// <remarks>
    /// The technique used to store language variations between instances installed in the current application
    /// has very specific constraints for performance and responsiveness. The following source specifies the
    /// logic of the technique.
    /// </remarks>
    public static class LocalisationUtils
    {
        /// <summary>
        /// Static instance of 'language lexicon' resource manager.
        /// </summary>
        private static readonly LanguageResources LanguageResources = new LanguageResources();

        /// <summary>
        /// Perform a localisation lookup based on the provided lookup key and supplied profile.
        /// </summary>
        /// <param name="lookupText">The lookup text.</param>
        /// <param name="productProfile">The product profile.</param>
        /// <returns>A localised result string value for the lookupText key provided.</returns>
        public static string GetLocalisedText(this string lookupText, IUIProductProfile productProfile)
        {
            return GetLocalisedText(lookupText, productProfile == null ? null : productProfile.BusinessObject, string.Empty);
        }

        /// <summary>
        /// Perform a localisation lookup based on the provided lookup key and supplied profile.
        /// </summary>
        /// <param name="lookupText">String to find localisation for.</param>
        /// <param name="productProfile">Supplied product profile.</param>
        /// <returns>A localised string for a given incoming lookup string or just the lookupText if no localisation
        /// was found in the systems language cache and resource file.</returns>
        public static string GetLocalisedText(string lookupText, IProductProfile productProfile)
        {
            return GetLocalisedText(lookupText, productProfile, string.Empty);
        }

        /// <summary>
        /// Perform a localisation lookup based on the provided lookup key and supplied profile.
        /// </summary>
        /// <param name="lookupText">The lookup text.</param>
        /// <param name="productProfile">The product profile.</param>
        /// <param name="suffix">A suffix to compare on localisation keys that are valid for addon qualification or product qualification.</param>
        /// <returns>A localised result string value for the lookupText key provided.</returns>
        public static string GetLocalisedText(string lookupText, IUIProductProfile productProfile, string suffix)
        {
            return GetLocalisedText(lookupText, productProfile == null ? null : productProfile.BusinessObject, suffix);
        }

        /// <summary>
        /// Perform a localisation lookup based on the provided lookup key and supplied profile.
        /// </summary>
        /// <param name="lookupText">String to find localisation for.</param>
        /// <param name="productProfile">Supplied product profile.</param>
        /// <param name="suffix">A suffix to compare on localisation keys that are valid for addon qualification or product qualification.</param>
        /// <returns>A localised string for a given incoming lookup string or just the lookupText if no localisation
        /// was found in the systems language cache and resource file.</returns>
        public static string GetLocalisedText(string lookupText, IProductProfile productProfile, string suffix)
        {
            string productRegion = GetProductRegion(productProfile);
            string productCode = GetProductCode(productProfile);

            // For each resource type available (tier, tier and region etc.), for each suffix type (with and without)
            int resourceArrayLength = 1 + (string.IsNullOrEmpty(productCode) || string.IsNullOrEmpty(productRegion) ? 0 : 1) + (string.IsNullOrEmpty(productRegion) ? 0 : 1) + (string.IsNullOrEmpty(productCode) ? 0 : 1);
            if (!string.IsNullOrEmpty(suffix)) resourceArrayLength *= 2; // May contain a double up of all resources for with/without suffix
            string[] lookupKeys = new string[resourceArrayLength];

            int index = 0;

            // Keys are tried most specific first, e.g. text_2_AU, then text_AU, then text_2, then
            // text; product code is the underlying number and region is the enum name.
            if (!string.IsNullOrEmpty(productCode) && !string.IsNullOrEmpty(productRegion))
            {
                lookupKeys[index] = lookupText + "_" + productCode + "_" + productRegion;

                if (!string.IsNullOrEmpty(suffix))
                {
                    // With a suffix, each form is tried with the suffix first, e.g. text_2_AU_TIER
                    // before text_2_AU.
                    lookupKeys[index + 1] = lookupKeys[index];
                    lookupKeys[index] = lookupKeys[index + 1] + "_" + suffix;
                    index++;
                }

                index++;
            }

            if (!string.IsNullOrEmpty(productRegion))
            {
                lookupKeys[index] = lookupText + "_" + productRegion;

                if (!string.IsNullOrEmpty(suffix))
                {
                    lookupKeys[index + 1] = lookupKeys[index];
                    lookupKeys[index] = lookupKeys[index + 1] + "_" + suffix;
                    index++;
                }

                index++;
            }

            if (!string.IsNullOrEmpty(productCode))
            {
                lookupKeys[index] = lookupText + "_" + productCode;

                if (!string.IsNullOrEmpty(suffix))
                {
                    lookupKeys[index + 1] = lookupKeys[index];
                    lookupKeys[index] = lookupKeys[index + 1] + "_" + suffix;
                    index++;
                }

                index++;
            }

            lookupKeys[index] = lookupText;

            if (!string.IsNullOrEmpty(suffix))
            {
                lookupKeys[index + 1] = lookupKeys[index];
                lookupKeys[index] = lookupKeys[index + 1] + "_" + suffix;
            }

            foreach (string key in lookupKeys)
            {
                string resourceValue = LanguageResources.GetResource(key);

                // Empty resource values count as missing, so the next less specific key is tried.
                if (!string.IsNullOrEmpty(resourceValue))
                {
                    if (resourceValue.Contains("<<PRODUCTNAME>>") && productProfile != null)
                    {
                        // E.g. apply for a <<PRODUCTNAME>> partner discount
                        string productName = productProfile.ProductCode.GetLocalisedText(productProfile);
                        resourceValue = resourceValue.Replace("<<PRODUCTNAME>>", productName);
                    }

                    if (resourceValue.Contains("<<APPLICATIONPROVIDER>>"))
                    {
                        // The provider text is looked up without a suffix.
                        string applicationProvider = GetLocalisedText("Application_Provider", productProfile);
                        resourceValue = resourceValue.Replace("<<APPLICATIONPROVIDER>>", applicationProvider);
                    }

                    return resourceValue;
                }
            }

            // Returning the key itself on a miss is what the enum lookup uses to detect "not
            // found".
            return lookupText;
        }

        /// <summary>
        /// Get the (enumerated) underlying value instead of a string for passing as 
        /// the product code suffix for localisation.
        /// </summary>
        /// <param name="productProfile">An instance of the product profile found from within the application object model.</param>
        /// <returns>A valid localisation ID suffix.</returns>
        private static string GetProductCode(IProductProfile productProfile)
        {
            if (productProfile == null || productProfile.ProductCode == ProductCode.None)
            {
                return string.Empty;
            }

            // The numeric form is used so keys do not change if the enum member is renamed.
            return EnumHelperExtensionMethods.GetUnderlyingEnumValue(productProfile.ProductCode).ToString();
        }

        /// <summary>
        /// Get the (enumerated) underlying value instead of a string for passing as 
        /// the product region suffix for localisation.
        /// </summary>
        /// <param name="productProfile">An instance of the product profile found from within the application object model.</param>
        /// <returns>A valid localisation ID suffix.</returns>
        private static string GetProductRegion(IProductProfile productProfile)
        {
            if (productProfile == null || productProfile.ComplianceRegion == ComplianceRegion.None)
            {
                return string.Empty;
            }
            
            return productProfile.ComplianceRegion.ToString();
        }

        /// <summary>
        /// Localises the items in a list. Strings are localised and enums are converted to their
        /// localised string form.
        /// </summary>
        /// <param name="original">The original list.</param>
        /// <param name="profile">The profile to localise from..</param>
        /// <returns>A list of localised objects.</returns>
        public static object[] GetLocalisedParameterList(this object[] original, IUIProductProfile profile)
        {
            if (original == null) { return new object[] { }; }

            object[] localisedList = new object[original.Length];

            for (int i = 0; i < original.Length; i++)
            {
                localisedList[i] = original[i];

                if (original[i] is string)
                {
                    // Every string argument is treated as a possible key; strings with no resource
                    // pass through unchanged.
                    localisedList[i] = LocalisationUtils.GetLocalisedText(original[i].ToString(), profile);
                }

                if (original[i] is Enum)
                {
                    localisedList[i] = ((Enum)original[i]).GetLocalisedText(profile);
                }
            }

            return localisedList;
        }

        /// <summary>
        /// Localises the items in a list. Strings are localised and enums are converted to their
        /// localised string form.
        /// </summary>
        /// <param name="original">The original list.</param>
        /// <param name="profile">The profile to localise from..</param>
        /// <param name="suffix">The suffix to use with the localised string.</param>
        /// <returns>A list of localised objects.</returns>
        public static object[] GetLocalisedParameterList(this object[] original, IUIProductProfile profile, string suffix)
        {
            if (original == null) { return new object[] { }; }

            object[] localisedList = new object[original.Length];

            for (int i = 0; i < original.Length; i++)
            {
                localisedList[i] = original[i];

                if (original[i] is string)
                {
                    localisedList[i] = LocalisationUtils.GetLocalisedText(original[i].ToString(), profile, suffix);
                }

                if (original[i] is Enum)
                {
                    // Enums here ignore the suffix; only string items use it.
                    localisedList[i] = ((Enum)original[i]).GetLocalisedText(profile);
                }
            }

            return localisedList;
        }

        /// <summary>
        /// Formats a datetime object into the customer's companyfile locale date short format.
        /// </summary>
        /// <param name="date">DateTime representation of a date.</param>
        /// <param name="culture">The culture</param>
        /// <returns>The formatted long date as a string.</returns>
        public static string GetFormattedDateShort(DateTime date, ICulture culture)
        {
            // "d" and "D" are the culture's short and long date patterns; a null culture throws.
            return date.ToString("d", culture.CultureInfo);
        }

        /// <summary>
        /// Formats a datetime object into the customer's companyfile locale date long format.
        /// </summary>
        /// <param name="date">DateTime representation of a date.</param>
        /// <param name="culture">The culture</param>
        /// <returns>The formatted long date as a string.</returns>
        public static string GetFormattedDateLong(DateTime date, ICulture culture)
        {
            return date.ToString("D", culture.CultureInfo);
        }
    }
}
