/*
 * Tests of the UIRulesUtility readers over a list of rule descriptors. They check how a rule is
 * chosen by its tag, how a parameter is picked by position, and how the typed reader falls back to
 * the next matching rule or to the default.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Utilities;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.Native
{
    public class RulesUtilityTests
    {
        /// <summary>
        /// This builds a descriptor on typeof(object) whose two string arguments are both set to
        /// the tag. Each (Name, Value) pair becomes a RuleParameter, kept in the order given, so
        /// positional reads match the call.
        /// </summary>
        private static IUIBusinessRuleDescriptor Rule(string tag, params (string Name, string Value)[] parameters)
        {
            var list = new List<RuleParameter>();
            foreach (var p in parameters)
            {
                list.Add(new RuleParameter { Name = p.Name, Value = p.Value });
            }
            return new UIBusinessRuleDescriptor(typeof(object), "Name", tag, tag, list);
        }

        [Fact]
        public void GetRuleParameter_ReadsTheFirstRuleWithTheTag()
        {
            // Two rules are tagged "Range". Index 1 reads "9" from the first of them ("Min",
            // "Max") and never reaches the second rule. The tag match is case-sensitive, since
            // "range" is not found, and a missing tag gives an empty string rather than null.
            var rules = new[] { Rule("Other", ("Value", "1")), Rule("Range", ("Min", "5"), ("Max", "9")), Rule("Range", ("Min", "7")) };

            Assert.True(UIRulesUtility.RuleExists(rules, "Range"));
            Assert.False(UIRulesUtility.RuleExists(rules, "range"));
            Assert.Equal("9", UIRulesUtility.GetRuleParameter(rules, "Range", 1));
            Assert.Equal(string.Empty, UIRulesUtility.GetRuleParameter(rules, "Missing"));
        }

        [Fact]
        public void GetRuleParameterOfT_PassesOverUnparsableRulesThenFallsBack()
        {
            // For decimal, "lots" fails to parse, so the reader moves on to the next "Max" rule
            // and gets 12.5. For int, "12.5" fails as well, and nothing matching is left, so the
            // default 3 is returned.
            var rules = new[] { Rule("Max", ("Value", "lots")), Rule("Max", ("Value", "12.5")) };

            Assert.Equal(12.5m, UIRulesUtility.GetRuleParameter(rules, "Max", 0m));
            Assert.Equal(3, UIRulesUtility.GetRuleParameter<int>(rules, "Max", 3));
            Assert.Equal(3, UIRulesUtility.GetRuleParameter<int>(rules, "Missing", 3));
        }

        [Fact]
        public void GetRuleParameterOfT_LegacyStringMaxLengthReadsTheLengthParameter()
        {
            // Index 0 of this rule is the "Field" parameter. The result of 30 shows that for this
            // tag the reader takes the "Length" parameter instead.
            var rules = new[] { Rule("CommonBusinessRules.StringMaxLength", ("Field", "Name"), ("Length", "30")) };

            Assert.Equal(30, UIRulesUtility.GetRuleParameter<int>(rules, "CommonBusinessRules.StringMaxLength", 0));
        }
    }
}
