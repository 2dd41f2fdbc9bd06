/*
 * Declares the product tiers and compliance regions a product profile reports, plus a culture
 * accessor; None is each enum's default, as its first member.
 */
using System.Globalization;

namespace VALNEVIK.Huxley.API.Configuration
{
    public enum ProductCode
    {
        None,
        Basics,
        Standard,
        Plus
    }

    public enum ComplianceRegion
    {
        None,
        AU,
        NZ,
        WPK,
        Default
    }

    public interface IProductProfile
    {
        ProductCode ProductCode { get; }
        ComplianceRegion ComplianceRegion { get; }
    }

    public interface ICulture
    {
        CultureInfo CultureInfo { get; }
    }
}
