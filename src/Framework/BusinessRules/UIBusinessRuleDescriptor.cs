/*
 * Describes one business rule attached to a property of a UI object type. It can be built from raw
 * values, from a core rule descriptor, or by copying another UI descriptor. Only the
 * core-descriptor constructor consults BusinessRuleMapping, which swaps a mapped rule name for its
 * UI tag and flags the rule as new; the copy constructor carries both results across unchanged.
 * Every constructor copies the parameters into a fresh list, so later changes to the source
 * sequence do not show here.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Mapping;

namespace VALNEVIK.Huxley.UI.Framework.BusinessRules
{
    [Serializable]
    public class UIBusinessRuleDescriptor : IUIBusinessRuleDescriptor
    {
        public string RuleName { get; private set; }
        public Type ObjectType { get; private set; }
        public string PropertyName { get; private set; }
        public string RuleTag { get; private set; }
        public IEnumerable<RuleParameter> Parameters { get; private set; }
        public bool IsNewValidationRule { get; private set; }

        /// <summary>
        /// With this constructor IsNewValidationRule keeps its default of false, and the tag is
        /// stored exactly as given.
        /// </summary>
        public UIBusinessRuleDescriptor(Type type,
            string propertyName,
            string ruleName,
            string ruleTag,
            IEnumerable<RuleParameter> parameters)
        {
            ObjectType = type;
            PropertyName = propertyName;
            RuleName = ruleName;
            RuleTag = ruleTag;
            // A null parameters sequence makes the List constructor throw ArgumentNullException.
            Parameters = new List<RuleParameter>(parameters);
        }

        public UIBusinessRuleDescriptor(Type type, string propertyName, IBusinessRuleDescriptor descriptor)
        {
            ObjectType = type;
            PropertyName = propertyName;
            RuleName = descriptor.RuleName;
            // For example, rule name "ARLive.StringRequiredRule" gives
            // "CommonBusinessRules.StringRequired" whatever descriptor.RuleTag holds, while an
            // unmapped name keeps descriptor.RuleTag.
            RuleTag = BusinessRuleMapping.GetTag(RuleName, descriptor.RuleTag);
            IsNewValidationRule = BusinessRuleMapping.IsNewValidationRule(RuleName);
            Parameters = new List<RuleParameter>(descriptor.Parameters);
        }

        public UIBusinessRuleDescriptor(Type type, string propertyName, IUIBusinessRuleDescriptor descriptor)
        {
            ObjectType = type;
            PropertyName = propertyName;
            RuleName = descriptor.RuleName;
            // The tag was already mapped when the source descriptor was built, so it is copied as is.
            RuleTag = descriptor.RuleTag;             
            IsNewValidationRule = descriptor.IsNewValidationRule;
            Parameters = new List<RuleParameter>(descriptor.Parameters);
        }
    }
}
