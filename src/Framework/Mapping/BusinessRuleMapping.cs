/*
 * Maps known rule names to the tags the UI uses for them. GetTag returns the mapped tag and falls
 * back to the caller's tag for names not in the table. IsNewValidationRule checks the same table,
 * so a rule counts as new exactly when its tag is replaced. The table is filled at type
 * initialisation and only read afterwards.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using MT = VALNEVIK.Huxley.API.Core.Validation;

namespace VALNEVIK.Huxley.UI.Framework.Mapping
{
    public static class BusinessRuleMapping
    {
        /// <summary>
        /// Keys use the default ordinal, case-sensitive string comparer, so a rule name must match
        /// an entry exactly to be mapped.
        /// </summary>
        private static readonly IDictionary<string, string> RuleNameToTagMapping = new Dictionary<string, string>
            {
                { "ARLive.CategoryRequiredRule", "ValidateCategoryRequired"},
                { "ARLive.StringMaxLengthRule", "CommonBusinessRules.StringMaxLength" }, 
                { "ARLive.RegularExpressionMatchRule", "CommonBusinessRules.RegularExpressionMatch" },
                { "ARLive.DecimalPrecisionRule", "CommonBusinessRules.DecimalPrecision" },
                { "ARLive.StringRequiredRule", "CommonBusinessRules.StringRequired" },
                { "ARLive.DateTimeRequiredRule", "CommonBusinessRules.DateTimeRequired" },
                { "ARLive.StringUpperCaseRule", "CommonBusinessRules.UpperCaseRequired"},
                { "ARLive.IntegerMaximumValueRule", "CommonBusinessRules.IntegerMaxValue"},
                { "ARLive.IntegerMinimumValueRule", "CommonBusinessRules.IntegerMinValue"},
                { "ARLive.DecimalMaximumValueRule", "CommonBusinessRules.DecimalMaxValue"},
                { "ARLive.DecimalMinimumValueRule", "CommonBusinessRules.DecimalMinValue"},
                { "ARLive.DoubleMaximumValueRule", "CommonBusinessRules.DoubleMaxValue"},
                { "ARLive.DoubleMinimumValueRule", "CommonBusinessRules.DoubleMinValue"},
                { "ARLive.ShortMaximumValueRule", "CommonBusinessRules.ShortMaxValue"},
                { "ARLive.ShortMinimumValueRule", "CommonBusinessRules.ShortMinValue"},
                { "ARLive.DecimalIsNotZeroRule", "CommonBusinessRules.DecimalNotZero"}
            };

        public static string GetTag(string name, string tag) {
            string result;
            // For example, GetTag("ARLive.DecimalIsNotZeroRule", "x") returns
            // "CommonBusinessRules.DecimalNotZero", while GetTag("Other", "x") returns "x". A null
            // name makes TryGetValue throw.
            if(!RuleNameToTagMapping.TryGetValue(name, out result))
            {
                return tag;
            }
            return result;
        }

      
        public static bool IsNewValidationRule(string ruleName)
        {
            return RuleNameToTagMapping.ContainsKey(ruleName);
        }
    }
}
