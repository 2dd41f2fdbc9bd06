using System;
using System.Linq;
using System.Text;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Framework.Exception
{
    /// <summary>
    /// Provides a collection of extension methods for <see cref="HuxleyUIValidationException"/>
    /// </summary>
    public static class HuxleyUIValidationExceptionExtensions
    {
        /// <summary>
        /// Determines whether a <see cref="VALNEVIK.Huxley.UI.Framework.Exception.HuxleyUIValidationException"/> contains a given <see cref="VALNEVIK.Huxley.API.ValidationCodes"/>.
        /// </summary>
        /// <param name="exception">
        /// An instance of <see cref="VALNEVIK.Huxley.UI.Framework.Exception.HuxleyUIValidationException"/> that has been caught.
        /// </param>
        /// <param name="code">
        /// The <see cref="VALNEVIK.Huxley.API.ValidationCodes"/> to be inspected for.
        /// </param>
        /// <returns>
        /// <see langword="true"/> if the specified exception contains the specified validation code; otherwise <see langword="false"/>.
        /// </returns>
        public static bool ContainsValidationCode(this HuxleyUIValidationException exception, ValidationCodes code)
        {
            // Null exceptions and null results both count as not containing the code.
            return exception == null
                ? false
                : (exception.ValidationResults == null
                    ? false
                    : exception.ValidationResults.Any(result => result.SecondaryCode == code));
        }

        /// <summary>
        /// Results are ordered by Severity, and with includeAllValidationResults false only the
        /// first one is emitted. The exception and its ValidationResults must be non-null.
        /// </summary>
        public static string GetLocalisedValidationResultText(
            this HuxleyUIValidationException exception,
            IUIProductProfile profile,
            bool includeAllValidationResults,
            string suffix)
        {
            var res = new StringBuilder(string.Empty);
            foreach (var valRes in exception.ValidationResults.OrderBy(vr => vr.Severity).ToList())
            {
                try
                {
                    // The localised text is used as a format string. A placeholder with no
                    // matching parameter throws before anything is written, which drops to the
                    // plain-text fallback below.
                    res.Append(string.Format(valRes.SecondaryCode.GetLocalisedText(profile, suffix),
                        valRes.Parameters.GetLocalisedParameterList(profile)));
                }
                catch (System.Exception)
                {
                    res.Append(valRes.PropertyName + " - " + valRes.SecondaryCode + " - ");
                    // If this lookup throws as well, the exception escapes the catch block.
                    res.Append(valRes.SecondaryCode.GetLocalisedText(profile) + " - ");
                    if (valRes.Parameters != null)
                    {
                        res.Append("Parameters = ");
                        var separator = string.Empty;
                        foreach (var param in valRes.Parameters)
                        {
                            // Skips the comma before the first parameter only.
                            if (separator != string.Empty)
                            {
                                res.Append(", ");
                            }
                            res.Append(param.ToString());
                            separator = ", ";
                        }
                    }
                    res.Append(Environment.NewLine);
                }

                if (!includeAllValidationResults)
                {
                    break;
                }
            }

            return res.ToString();
        }
    }
}
