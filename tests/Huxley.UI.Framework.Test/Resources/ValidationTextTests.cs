/*
 * Checks how validation results and exceptions become localised text. The tests cover a UI result
 * on a model property, a null property value, an exception code, a validation exception holding
 * several results, and the conversion of business-object results into UI results. OrderModel maps
 * its Amount onto Order.Total through the mapping attribute. The last test registers OrderModel
 * against Order before converting.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Framework.Mapping;
using VALNEVIK.Huxley.UI.Utilities;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.Resources
{
    public class ValidationTextTests
    {
        private static readonly IUIProductProfile PlusAU = new TestProfile(ProductCode.Plus, ComplianceRegion.AU);

        public class Order
        {
            public decimal Total { get; set; }
        }

        /// <summary>
        /// The members are empty. Only the mapping attribute and the property names matter to these
        /// tests.
        /// </summary>
        public class OrderModel : IUIObject, IUIContextInjector
        {
            public OrderModel(Order order)
            {
            }

            /// <summary>
            /// Links this property to Order.Total, so a business result on Total becomes a UI
            /// result on Amount.
            /// </summary>
            [BusinessEntityPropertyMapping("Total")]
            public decimal Amount { get; set; }

            public string Reference { get; set; }

            public void SetContext(IUIContext context)
            {
            }

            public void SetValidator(IValidator validator)
            {
            }

            public IEnumerable<IUIBusinessRuleDescriptor> GetObjectRules() => null;

            public int? GetIdentity() => null;
        }

        /// <summary>
        /// A settable validation result, so each test states its severity, code, parameters, object
        /// and property directly.
        /// </summary>
        private class ValidationResult : IValidationResult
        {
            public Severity Severity { get; set; }
            public ValidationCodes Code { get; set; }
            public object[] Parameters { get; set; }
            public object BusinessObject { get; set; }
            public string PropertyName { get; set; }
        }

        [Fact]
        public void UIValidationResultText_IsTheCodesTextFilledWithTheLocalisedPropertyKey()
        {
            // With null parameters, the expected text carries the property's resource key as it
            // stands.
            var result = new UIValidationResult(new OrderModel(null), "Amount", Severity.Error, UIValidationCode.PropertyValueError, null, UIViewType.Generic);

            Assert.Equal("The value entered for ObjectProperty_OrderModel_Amount is not valid.", result.GetLocalisedText(PlusAU));
        }

        [Fact]
        public void UIValidationResultText_ShowsANullPropertyValueAsEmpty()
        {
            // Reflection reaches the private static LanguageResources and its _lexicon dictionary
            // to add an entry. This depends on those private names, and the added entry stays in
            // the shared lexicon for the rest of the run.
            var resources = typeof(LocalisationUtils).GetField("LanguageResources", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var lexicon = (Dictionary<string, string>)resources.GetType().GetField("_lexicon", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(resources);
            lexicon["Enum_UIValidationCode_PropertyValueError_NullValue"] = "The reference '<<PROPERTYVALUE>>' is not valid.";
            var result = new UIValidationResult(new OrderModel(null), "Reference", Severity.Error, UIValidationCode.PropertyValueError, null, UIViewType.Generic);

            // The "NullValue" suffix selects the key added above. Reference is null, so the
            // placeholder is filled with an empty string.
            Assert.Equal("The reference '' is not valid.", result.GetLocalisedText(PlusAU, "NullValue"));
        }

        [Fact]
        public void GetExceptionAsText_IsTheLocalisedExceptionCode()
        {
            Assert.Equal("The data is no longer valid. Close the window and open it again.", new HuxleyUIException(UIExceptionCode.DataNoLongerValid).GetExceptionAsText(PlusAU));
        }

        [Fact]
        public void GetLocalisedValidationResultText_RendersOneResultUnlessAllAreAsked()
        {
            // Two results with the same code but different severities, so any difference in output
            // comes only from how many results are rendered.
            var exception = new HuxleyValidationException(new[]
            {
                new ValidationResult { Severity = Severity.Warn, Code = ValidationCodes.Success, Parameters = new object[0] },
                new ValidationResult { Severity = Severity.Error, Code = ValidationCodes.Success, Parameters = new object[0] }
            });

            Assert.Equal("No problems were found.", exception.GetLocalisedValidationResultText(PlusAU));
            // Passing true with an empty separator renders both results with nothing between them.
            Assert.Equal("No problems were found.No problems were found.", exception.GetLocalisedValidationResultText(PlusAU, true, string.Empty));
        }

        [Fact]
        public void BusinessResults_BecomeUIResultsOnTheMappedModelProperty()
        {
            // The mapping registry is static and outlives a single test, so the mapping is added
            // only when OrderModel is absent.
            if (UIModel.GetAllMappings().All(m => m.Key != typeof(OrderModel)))
            {
                UIModel.AddMapping(typeof(OrderModel), typeof(Order));
            }

            // The business result's Success code on Total is expected to become PropertyValueError
            // on Amount. Its parameters are prefixed with the localisation key of the mapped
            // property.
            var results = UIValidationResultExtensions.AddFullObjectIValidationResultsToUIValidationResults(null, new[]
            {
                new ValidationResult { Severity = Severity.Error, Code = ValidationCodes.Success, Parameters = new object[] { "x" }, BusinessObject = new Order(), PropertyName = "Total" }
            });

            var result = Assert.Single(results);
            Assert.IsType<OrderModel>(result.UIObject);
            Assert.Equal("Amount", result.PropertyName);
            Assert.Equal(UIValidationCode.PropertyValueError, result.PrimaryCode);
            Assert.Equal(new object[] { "ObjectProperty_OrderModel_Amount", "x" }, result.Parameters);
        }
    }
}
