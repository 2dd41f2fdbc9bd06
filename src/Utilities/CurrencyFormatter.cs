/*
 * Formats IUIAmount values through string.Format. GetFormat hands itself back as the
 * ICustomFormatter, and Format renders the amount's Value with the culture CultureHelper builds
 * for it, passing the format string, such as "C", through unchanged.
 */
using System;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// Formats a UIAmount
    /// Reference: http://msdn.microsoft.com/en-us/library/system.icustomformatter(v=vs.80).aspx
    /// </summary>
    public class CurrencyFormatter : IFormatProvider, ICustomFormatter
    {
        public object GetFormat(Type formatType)
        {
            if (formatType == typeof(ICustomFormatter))
            {
                return this;
            }

            return null;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            var uiAmount = arg as IUIAmount;

            // Other arguments, and amounts with no culture, fall back to their own ToString.
            if (uiAmount == null)
            {
                return arg.ToString();
            }

            var culture = CultureHelper.GetCultureInfo(uiAmount);

            if (culture == null)
            {
                return arg.ToString();
            }

            return uiAmount.Value.ToString(format, culture);
        }
    }
    
}
