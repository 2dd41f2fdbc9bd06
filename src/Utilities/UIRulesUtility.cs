/*
 * Reads business rule descriptors by tag: whether a tag exists, and the value of one of its
 * parameters. The value comes back as raw text or converted to int, short, decimal, double or
 * string. When several rules share a tag, the text lookup reads only the first. The typed lookup
 * moves on to later rules whenever an earlier one yields no value, and returns the caller's
 * default if none does.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Utilities
{
    public static class UIRulesUtility
    {
        public static bool RuleExists(IEnumerable<IUIBusinessRuleDescriptor> commonRules, string ruleTag)
        {
            return commonRules.Any(rule => rule.RuleTag == ruleTag);
        }

        public static string GetRuleParameter(IEnumerable<IUIBusinessRuleDescriptor> commonRules, string ruleTag)
        {
            return GetRuleParameter(commonRules, ruleTag, 0);
        }

        public static string GetRuleParameter(IEnumerable<IUIBusinessRuleDescriptor> commonRules, string ruleTag, int paramIndex)
        {
            var rule = commonRules.Where(x=>x.RuleTag == ruleTag).FirstOrDefault();
            // An unknown tag, or a rule without a parameter list, yields an empty string.
            if (rule!= null &&  rule.Parameters!=null )
                return rule.Parameters.ElementAtOrDefault(paramIndex).Value;

            return string.Empty;
        }

        public static T GetRuleParameter<T>(IEnumerable<IUIBusinessRuleDescriptor> commonRules, string ruleTag, T defaultValue)
        {
            return GetRuleParameter<T>(commonRules, ruleTag, 0, defaultValue);
        }

        public static T GetRuleParameter<T>(IEnumerable<IUIBusinessRuleDescriptor> commonRules, string ruleTag, int paramIndex, T defaultValue)
        {
            foreach (IUIBusinessRuleDescriptor rule in commonRules)
            {
                if (rule.RuleTag == ruleTag)
                {
                    // The index must fall inside the parameter list: index 2 needs at least 3
                    // parameters. Otherwise this rule is skipped.
                    if (rule.Parameters.Count() >= (paramIndex + 1))
                    {
                        var ruleParam = rule.Parameters.ElementAt(paramIndex);

                        // For older string-max-length rules whose parameter at the index is not
                        // named Length (either case), the parameter named exactly "Length" is used
                        // instead. Because SingleOrDefault is used, more than one such parameter
                        // throws.
                        if (rule.IsNewValidationRule == false && ruleTag == "CommonBusinessRules.StringMaxLength" && ruleParam.Name != "Length" && ruleParam.Name != "length")
                        {
                            ruleParam = rule.Parameters.SingleOrDefault(a => a.Name == "Length");
                        }
                        object value = null;

                        // Parsing uses TryParse with the current culture. Text that fails to parse
                        // leaves value null, so the search continues and may end at defaultValue.
                        // Any T other than these five types always gets defaultValue.
                        if (typeof(T) == typeof(int) )
                        {
                            int intValue;
                            if (int.TryParse(ruleParam.Value, out intValue))
                            {
                                value = intValue;
                            }
                        }
                        else if (typeof(T) == typeof(short))
                        {
                            short shortValue;
                            if (short.TryParse(ruleParam.Value, out shortValue))
                            {
                                value = shortValue;
                            }
                        }
                        else if (typeof(T) == typeof(decimal))
                        {
                            decimal decimalValue;
                            if (decimal.TryParse(ruleParam.Value, out decimalValue))
                            {
                                value = decimalValue;
                            }
                        }
                        else if (typeof(T) == typeof(double))
                        {
                            double doubleValue;
                            if (double.TryParse(ruleParam.Value, out doubleValue))
                            {
                                value = doubleValue;
                            }
                        }
                        else if (typeof(T) == typeof(string))
                        {
                            // An empty string is returned as is, but a null parameter value leaves
                            // value null, so the search goes on.
                            value = ruleParam.Value;
                        }

                        if (value != null)
                        {
                            // The boxed value already has exactly type T, so this unboxing cast
                            // matches.
                            return (T)value;
                        }
                    }
                }
            }
            return defaultValue;
        }
    }
}
