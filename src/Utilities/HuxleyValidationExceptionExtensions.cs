/*
 * Turns a HuxleyValidationException into display text. Results are sorted by Severity, and each is
 * rendered from its code's localised text and localised parameters; when that formatting throws,
 * it is written instead as a raw line of property, code, text and parameters. The shorter
 * overloads use an empty suffix and stop after the first result.
 */
using System;
using System.Linq;
using System.Text;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Utilities
{
    public static class HuxleyValidationExceptionExtensions
    {
        public static string GetLocalisedValidationResultText(this HuxleyValidationException exception, IUIProductProfile profile)
        {
            return GetLocalisedValidationResultText(exception, profile, false, String.Empty);
        }

        public static string GetLocalisedValidationResultText(this HuxleyValidationException exception, IUIProductProfile profile, string suffix)
        {
            return GetLocalisedValidationResultText(exception, profile, false, suffix);
        }

        public static string GetLocalisedValidationResultText(this HuxleyValidationException exception, IUIProductProfile profile, bool includeAllValidationResults, string suffix)
        {
            var sbValidationtext = new StringBuilder(string.Empty);
            
            // OrderBy is stable, so results of equal Severity keep their original order; with no
            // results the text is empty.
            foreach (var vr in exception.ValidationResults.OrderBy(vr => vr.Severity))
            {
                try
                {
                    // The localised text is a composite format string filled with the localised
                    // parameters. It is formatted whole before it is appended, so if formatting
                    // fails, for example on a placeholder beyond the parameter count, only the raw
                    // fallback line is written.
                    sbValidationtext.Append(string.Format(vr.Code.GetLocalisedText(profile, suffix), LocalisationUtils.GetLocalisedParameterList(vr.Parameters, profile)));
                }
                catch (Exception)
                {
                    // The fallback line looks like "Name - Code - text - Parameters = 5, abc" and
                    // ends with a newline; the text here is fetched without the suffix. Formatted
                    // texts from the try block get no separator.
                    sbValidationtext.Append(vr.PropertyName + " - " + vr.Code + " - ");
                    sbValidationtext.Append(vr.Code.GetLocalisedText(profile) + " - ");
                    if (vr.Parameters != null)
                    {
                        sbValidationtext.Append("Parameters = ");
                        var delimiter = String.Empty;

                        foreach (var parameter in vr.Parameters)
                        {
                            // delimiter is empty only before the first parameter, so commas go
                            // between items only.
                            if (delimiter != String.Empty)
                            {
                                sbValidationtext.Append(", ");
                            }
                            sbValidationtext.Append(parameter.ToString());
                            delimiter = ", ";
                        }

                    }
                    sbValidationtext.Append(Environment.NewLine);
                }
                
                // Without includeAllValidationResults, only the first sorted result is written.
                if (!includeAllValidationResults)
                {
                    break;
                }
            }

            return sbValidationtext.ToString();
        }
    }
}
