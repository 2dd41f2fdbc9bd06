using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.Mapping;
using VALNEVIK.Huxley.Utilities.General;

namespace VALNEVIK.Huxley.UI.Utilities
{
    public static class UIValidationResultExtensions
    {
        /// <summary>
        /// Gets the error message for the supplied localisation type.
        /// </summary>
        /// <param name="valResult"></param>
        /// <returns>The error message with any placeholder information replaced with actual values, or an empty string if the result is successful</returns>
        public static string GetLocalisedText(
            this IUIValidationResult valResult, IUIProductProfile profile)
        {
            return GetLocalisedText(valResult, profile, null);
        }

        /// <summary>
        /// Gets the error message for the supplied localisation type.
        /// </summary>
        /// <param name="valResult"></param>
        /// <returns>The error message with any placeholder information replaced with actual values, or an empty string if the result is successful</returns>
        public static string GetLocalisedText(
            this IUIValidationResult valResult, IUIProductProfile profile, string lookupSuffix)
        {
            // no validation result
            if (valResult.PrimaryCode == UIValidationCode.Success)
                return string.Empty;

            // valid
            if (valResult.PrimaryCode == UIValidationCode.FailureSuppressed && valResult.SecondaryCode == Huxley.API.ValidationCodes.Success)
                return string.Empty;

            // An explicit suffix wins; otherwise a non-generic screen type name becomes the
            // suffix, for example a screen type named Invoice looks up the Invoice variant of the
            // message.
            string lookupItemSuffix = !string.IsNullOrWhiteSpace(lookupSuffix) ? lookupSuffix : 
                valResult.ScreenInError == UIViewType.Generic ? string.Empty : Enum.GetName(typeof(UIViewType), valResult.ScreenInError);

            var message = valResult.PrimaryCode.GetLocalisedText(profile, lookupItemSuffix);

            // For suppressed failures the secondary code supplies the text; the primary lookup
            // above is then replaced.
            if (valResult.PrimaryCode == UIValidationCode.FailureSuppressed)
                message = valResult.SecondaryCode.GetLocalisedText(profile, lookupItemSuffix);

            // bad old code place holders
            if (message.Contains("<<PROPERTYVALUE>>"))
            {
                // Reads the offending property by reflection from the UI object using
                // PropertyName.
                var property = valResult.UIObject.GetType().GetProperty(valResult.PropertyName);

                string propertyValue;
                var valueObject = property.GetValue(valResult.UIObject, null);
                if (property.PropertyType == typeof(decimal))
                {
                    // Decimal values are shown as currency with two decimals in the current
                    // culture, for example 12.5 becomes 12.50 with the local currency symbol.
                    propertyValue = string.Format("{0:c2}", valueObject);
                }
                else
                {
                    propertyValue = Convert.ToString(valueObject);
                }

                message = message.Replace("<<PROPERTYVALUE>>", propertyValue);
            }

            // replace product name by looking up profile to get product name
            if (message.Contains("<<PRODUCTNAME>>"))
            {
                string productName = profile.ProductCode.GetLocalisedText(profile);
                message = message.Replace("<<PRODUCTNAME>>", productName);
            }

            // replace application provider by looking up resource rather than hardcoding
            if (message.Contains("<<APPLICATIONPROVIDER>>"))
            {
                string provider = ("Application_Provider").GetLocalisedText(profile);
                message = message.Replace("<<APPLICATIONPROVIDER>>", provider);
            }

            if (message.Contains("<<OBJECTTYPE>>"))
            {
                // The object type text is looked up under "Object_" plus the runtime class name.
                string objType = ("Object_" + valResult.UIObject.GetType().Name).GetLocalisedText(profile);
                message = message.Replace("<<OBJECTTYPE>>", objType);
            }

            // Placeholders {0}, {1} and so on are filled from the result's parameters, localised
            // with the same suffix.
            var formattedParameters = valResult.Parameters.GetLocalisedParameterList(profile, lookupItemSuffix);

            string final = message;
            // When the text and parameters do not match, the unformatted message is returned
            // instead of throwing.
            try
            {
                // format
                final = string.Format(message, formattedParameters);
            }
            catch
            {
            }

            return final;
        }

        /// <summary>
        /// Adds the full object validation results to UI validation results.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="res">The res to add into uiresults.</param>
        /// <returns>The validation reuslt.</returns>
        public static List<IUIValidationResult> AddFullObjectIValidationResultsToUIValidationResults(IUIContext context, IEnumerable<IValidationResult> res)
        {
            return AddFullObjectIValidationResultsToUIValidationResults(context, res, new List<IUIValidationResult>());
        }

        /// <summary>
        /// Adds the full object validation results to UI validation results.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="res">The res to add into uiresults.</param>
        /// <returns>The validation reuslt.</returns>
        public static List<IUIValidationResult> AddFullObjectIValidationResultsToUIValidationResults(IUIContext context, IEnumerable<IValidationResult> res, List<IUIValidationResult> uiResults)
        {
            // Each business result is wrapped in a newly created UI model object of the type that
            // maps to it; with no context the first mapped type is used.
            foreach (IValidationResult r in res)
            {
                var remoteTypes = UIModel.GetUIModelTypeForBusinessObjectType(r.BusinessObject);
                var modelType = context != null ? UIModel.GetSingleUIModelType(remoteTypes, context.LinkedView) : remoteTypes.ElementAt(0);

                // The model type must have a constructor taking the business object.
                var uiObject = (IUIObject)Activator.CreateInstance(modelType, new object[] { r.BusinessObject });
                ((IUIContextInjector)uiObject).SetContext(context);

                var props = UIModelProperty.GetUIModelPropertyNames(modelType, r.BusinessObject.GetType(), r.PropertyName, null);

                // When no UI property maps to the business property, the business property name is
                // used as is.
                if (props.IsEmpty())
                    props = new[] { r.PropertyName };

                // Copied to a local so each lambda captures this iteration's result.
                var apiResult = r;
                // One UI result is added per mapped property, so one business error can mark
                // several fields.
                uiResults.AddRange(props.Select(prop => new UIValidationResult(uiObject, prop, apiResult)));

                var validationThreadObject = uiObject as IUIValidatableOnThread;
                // Clears the validation cache of the newly created object.
                if (validationThreadObject != null)
                    validationThreadObject.ClearValidationCache();
            }
            return uiResults;
        }
    }
}
