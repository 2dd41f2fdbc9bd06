/*
 * Tests that UI model types are mapped to business types, and that business rules and validation
 * results are moved onto the model's own properties. The fixture types declare their property
 * mappings with attributes. The static constructor registers model-to-business and
 * model-to-validator pairs before any test in the class runs. ThingModel fetches its rules from
 * the validator it is given and converts them to its own type. The proxy Context stands in for
 * IUIContext during pre-caching: it creates the validator and records the rules handed to it,
 * keyed by model type.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.Mapping;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.Contracts
{
    public interface IBusThing
    {
        string Name { get; }
        decimal Amount { get; }
    }

    public interface IAbstractThingModel : IUIObject
    {
    }

    /// <summary>
    /// Implements IBusThing, so a result raised on one can be matched to any model registered over
    /// IBusThing.
    /// </summary>
    public class BusThing : IBusThing, IUIValidatable
    {
        public string Name => "n";
        public decimal Amount => 1;
    }

    public class ThingModel : IUIObject
    {
        /// <summary>
        /// Stays null until SetValidator is called, so SetValidator must come before
        /// GetObjectRules.
        /// </summary>
        private IValidator _validator;
        /// <summary>
        /// The business type whose rules are requested, whichever ThingModel subtype calls
        /// GetObjectRules.
        /// </summary>
        private readonly Type _businessType = typeof(IBusThing);

        /// <summary>
        /// Maps DisplayName to the business property Name, so a rule or result on Name is expected
        /// to land on DisplayName.
        /// </summary>
        [BusinessEntityPropertyMapping("Name")]
        public string DisplayName { get; set; }

        /// <summary>
        /// Ties Amount to DisplayName for secondary validation; the lookup on ThingModel and
        /// "Amount" is expected to return DisplayName.
        /// </summary>
        [SecondaryValidationPropertyMapping("DisplayName")]
        public decimal Amount { get; set; }

        /// <summary>
        /// Has no attribute and no business property of the same name, so it is expected to be left
        /// out of the mapped names.
        /// </summary>
        public string Unmapped { get; set; }

        public void SetContext(IUIContext context) { }
        public void SetValidator(IValidator validator) => _validator = validator;
        /// <summary>
        /// Asks the validator for the IBusThing rules and converts them onto this model's runtime
        /// type, so the rule on Name comes back on DisplayName.
        /// </summary>
        public IEnumerable<IUIBusinessRuleDescriptor> GetObjectRules() => UIRuleConversion.ConvertBusRulesToUIRules(GetType(), _validator.GetValidationRules(_businessType));
        public int? GetIdentity() => null;
    }

    /// <summary>
    /// Hides the inherited DisplayName with a decimal mapped to Amount; the tests expect the hiding
    /// property's mapping to win over the base one.
    /// </summary>
    public class HidingThingModel : ThingModel
    {
        [BusinessEntityPropertyMapping("Amount")]
        public new decimal DisplayName { get; set; }
    }

    /// <summary>
    /// Registered with a null business type, to check that lookups and result conversion cope with
    /// a model that has none.
    /// </summary>
    public class DashboardThingModel : ThingModel
    {
    }

    /// <summary>A plain business class, not an IBusThing.</summary>
    public class BusRecord : IUIValidatable
    {
    }

    /// <summary>A model over a BusRecord whose title is mapped to the name of an IBusThing.</summary>
    public class RecordModel : IUIValidatable
    {
        /// <summary>
        /// Names IBusThing in the attribute, so Title maps to Name even though RecordModel itself
        /// is registered over BusRecord.
        /// </summary>
        [BusinessEntityPropertyMapping(typeof(IBusThing), "Name")]
        public string Title { get; set; }
    }

    public class BusRule : IBusinessRuleDescriptor
    {
        public string RuleName { get; set; }
        public string RuleTag { get; set; }
        /// <summary>
        /// Default parameter carried into each converted rule; the conversion test expects its
        /// value "30" to pass through unchanged.
        /// </summary>
        public IEnumerable<RuleParameter> Parameters { get; set; } = new[] { new RuleParameter { Name = "Max", Value = "30" } };
        public Type ObjectType { get; set; } = typeof(IBusThing);
        public string PropertyName { get; set; }
    }

    public class ThingValidator : IValidator
    {
        /// <summary>
        /// Returns one max-length rule on Name, tagged with whatever type is asked for, so each
        /// conversion below yields exactly one rule.
        /// </summary>
        public IEnumerable<IBusinessRuleDescriptor> GetValidationRules(Type type) => new[] { new BusRule { RuleName = "ARLive.StringMaxLengthRule", RuleTag = "Max", PropertyName = "Name", ObjectType = type } };
    }

    public class MappingTests
    {
        /// <summary>
        /// Runs once before the first test in the class, so every registration below exists before
        /// any test. The two validator pairs are the models whose rules the pre-cache test expects
        /// to find.
        /// </summary>
        static MappingTests()
        {
            UIModel.AddMapping(typeof(ThingModel), typeof(IBusThing));
            UIModel.AddMapping(typeof(HidingThingModel), typeof(IBusThing));
            UIModel.AddMapping(typeof(DashboardThingModel), null);
            UIModel.AddMapping(typeof(RecordModel), typeof(BusRecord));
            // An interface model, registered to exercise the pre-cache path for a type that cannot
            // be instantiated.
            UIModel.AddMapping(typeof(IAbstractThingModel), typeof(IBusThing));
            UIModelValidationService.AddMapping(typeof(ThingModel), typeof(ThingValidator));
            UIModelValidationService.AddMapping(typeof(IAbstractThingModel), typeof(ThingValidator));
        }

        /// <summary>An IUIContext handed in by the program: creates the validator and keeps the cached rules.</summary>
        private class Context : RealProxy
        {
            public readonly ConcurrentDictionary<Type, List<IUIBusinessRuleDescriptor>> Rules = new ConcurrentDictionary<Type, List<IUIBusinessRuleDescriptor>>();

            /// <summary>
            /// Proxies IUIContext, so each call on the transparent proxy arrives at Invoke as a
            /// message.
            /// </summary>
            public Context() : base(typeof(IUIContext)) { }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object result = null;
                // Only CreateService for ThingValidator gets an instance; any other call returns
                // null.
                if (call.MethodName == "CreateService" && (Type)call.Args[0] == typeof(ThingValidator))
                    result = new ThingValidator();
                // Copies the rules into a list under the model type; a later call for the same
                // type replaces the earlier list.
                if (call.MethodName == "SetObjectRules")
                    Rules[(Type)call.Args[0]] = ((IEnumerable<IUIBusinessRuleDescriptor>)call.Args[1]).ToList();
                // Returns the result with no out arguments and passes the call's logical context
                // back.
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void UIModelProperty_MapsTaggedAndSameNamedPropertiesAndSecondaryValidation()
        {
            // Filtering by business property Name gives only DisplayName. With no filter, Amount
            // also appears because it shares its name with a business property, while Unmapped
            // does not.
            Assert.Equal(new[] { "DisplayName" }, UIModelProperty.GetUIModelPropertyNames(typeof(ThingModel), typeof(IBusThing), "Name", null));
            Assert.Equal(new[] { "DisplayName", "Amount" }, UIModelProperty.GetUIModelPropertyNames(typeof(ThingModel), typeof(IBusThing), null, null));
            Assert.Equal("DisplayName", UIModelProperty.GetSecondaryValidationPropertyNames(typeof(ThingModel), "Amount").Single().PropertyName);
        }

        [Fact]
        public void UIModelProperty_KeepsTheHidingPropertysMapping()
        {
            Assert.Equal("Amount", UIModelProperty.GetBusinessObjectPropertyName(typeof(HidingThingModel), "DisplayName").Single().PropertyName);
        }

        [Fact]
        public void UIRuleConversion_RetargetsBusinessRulesToTheModelProperty()
        {
            // Converts the validator's rule on IBusThing.Name for ThingModel. The asserts expect
            // the object type, property, tag and new-rule flag to be rewritten, and the parameter
            // to pass through.
            var rule = UIRuleConversion.ConvertBusRulesToUIRules(typeof(ThingModel), new ThingValidator().GetValidationRules(typeof(IBusThing))).Single();

            Assert.Equal(typeof(ThingModel), rule.ObjectType);
            Assert.Equal("DisplayName", rule.PropertyName);
            Assert.Equal("CommonBusinessRules.StringMaxLength", rule.RuleTag);
            Assert.True(rule.IsNewValidationRule);
            Assert.Equal("30", rule.Parameters.Single().Value);
        }

        [Fact]
        public void UIRuleConversion_KeepsTheNewRuleFlagWhenRetargetingAUIRule()
        {
            var uiRule = new UIBusinessRuleDescriptor(typeof(IBusThing), "Name", new ThingValidator().GetValidationRules(typeof(IBusThing)).Single());

            var rule = UIRuleConversion.ConvertUIRulesByType(typeof(ThingModel), new[] { uiRule }).Single();

            Assert.Equal("DisplayName", rule.PropertyName);
            Assert.True(rule.IsNewValidationRule);
        }

        [Fact]
        public void UIResultConversion_RetargetsBusinessResultsToTheModelProperty()
        {
            var model = new ThingModel();
            // A result on the business object's Name, with 5 as its only parameter.
            var busResult = new UIValidationResult(new BusThing(), "Name", Severity.Error, ValidationCodes.Success, new object[] { 5 }, UIViewType.Default);

            var result = UIResultConversion.ConvertUIResultsByType(model, new[] { busResult }).Single();

            Assert.Same(model, result.UIObject);
            Assert.Equal("DisplayName", result.PropertyName);
            // The converted result gains a leading property-label key, built from the model type
            // and property name, ahead of the original 5.
            Assert.Equal(new object[] { "ObjectProperty_ThingModel_DisplayName", 5 }, result.Parameters);
        }

        [Fact]
        public void UIResultConversion_ServesAModelWithNoBusinessType()
        {
            var busResult = new UIValidationResult(new BusThing(), "Name", Severity.Error, ValidationCodes.Success, null, UIViewType.Default);

            // A model mapped to no business type yields no results rather than failing.
            Assert.Empty(UIResultConversion.ConvertUIResultsByType(new DashboardThingModel(), new[] { busResult }));
        }

        [Fact]
        public void UIResultConversion_RetargetsResultsOnTheWrappedBusinessClass()
        {
            var busResult = new UIValidationResult(new BusRecord(), "Name", Severity.Error, ValidationCodes.Success, null, UIViewType.Default);

            Assert.Equal("Title", UIResultConversion.ConvertUIResultsByType(new RecordModel(), new[] { busResult }).Single().PropertyName);
        }

        [Fact]
        public void UIValidationResult_CopiesAResultMadeWithoutParameters()
        {
            var model = new ThingModel();
            // Copying a result made without parameters still produces the property-label key as
            // its one parameter.
            var copy = new UIValidationResult(model, "Amount", new UIValidationResult(model, "Amount"));

            Assert.Equal(new object[] { "ObjectProperty_ThingModel_Amount" }, copy.Parameters);
        }

        [Fact]
        public void PreCacheBusinessRules_CachesTheRulesOfEachRegisteredModel()
        {
            var context = new Context();
            // Passes the transparent proxy, so every context call made while caching goes through
            // Invoke.
            UIModelValidationService.PreCacheBusinessRules((IUIContext)context.GetTransparentProxy(), CancellationToken.None);

            // ThingModel's rules read a field its constructor sets.
            Assert.Equal("DisplayName", context.Rules[typeof(ThingModel)].Single().PropertyName);
            // An interface model cannot be instantiated, so its rules come from the business rules.
            Assert.Empty(context.Rules[typeof(IAbstractThingModel)]);
        }
    }
}
