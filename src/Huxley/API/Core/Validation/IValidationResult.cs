using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.API.Core.Validation
{
    public enum Severity
    {
        Error,
        Warn,
        Information
    }

    /// <summary>
    /// One business validation failure.
    /// </summary>
    public interface IValidationResult
    {
        Severity Severity { get; }
        ValidationCodes Code { get; }
        object[] Parameters { get; }
        object BusinessObject { get; }
        string PropertyName { get; }
    }

    /// <summary>
    /// One business rule on a property of a business type.
    /// </summary>
    public interface IBusinessRuleDescriptor
    {
        string RuleName { get; }
        string RuleTag { get; }
        IEnumerable<RuleParameter> Parameters { get; }
        Type ObjectType { get; }
        string PropertyName { get; }
    }

    [Serializable]
    public class RuleParameter
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
