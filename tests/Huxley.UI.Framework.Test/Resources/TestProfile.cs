using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Framework.Test.Resources
{
    /// <summary>
    /// A caller's product profile: both the UI and the business profile for one product and region.
    /// </summary>
    internal class TestProfile : IUIProductProfile, IProductProfile
    {
        public TestProfile(ProductCode productCode, ComplianceRegion complianceRegion)
        {
            ProductCode = productCode;
            ComplianceRegion = complianceRegion;
        }

        public IProductProfile BusinessObject => this;
        public ProductCode ProductCode { get; }
        public ComplianceRegion ComplianceRegion { get; }
    }
}
