using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Configuration;

namespace VALNEVIK.Huxley.UI.Framework.Mapping
{
    /// <summary>
    /// There are some profiles that we want to remove from our normal mappings
    /// If our select list Mapper is changed to map from an enum of Profiles to be specified for a particular presenter, and that enum excludes the profiles invalid in a country
    /// Then we can remove the use of this class
    /// It is designed for mapping from an existing enum defined in the IAPI
    /// </summary>
    public static class ProfilesToRemoveEnumValues
    {
        /// <summary>
        /// Keyed enum value, then product, then region; presence of the triple means the option is
        /// hidden for that product and region.
        /// </summary>
        private static readonly ConcurrentDictionary<Enum, ConcurrentDictionary<ProductCode, HashSet<ComplianceRegion>>> EnumValueProfilesToRemove = new ConcurrentDictionary<Enum, ConcurrentDictionary<ProductCode, HashSet<ComplianceRegion>>>();

        public static void AddMapping(Enum val, ProductCode productCode, ComplianceRegion complianceRegion)
        {
            // GetOrAdd builds a new inner dictionary on every call even when the key exists; only
            // the first one stored is kept.
            var productDictionary = EnumValueProfilesToRemove.GetOrAdd(val, new ConcurrentDictionary<ProductCode, HashSet<ComplianceRegion>>());
            // The HashSet is not thread-safe, so concurrent AddMapping calls for the same value
            // and product can race on it.
            var countryDictionary = productDictionary.GetOrAdd(productCode, new HashSet<ComplianceRegion>());
            countryDictionary.Add(complianceRegion);
        }

        /// <summary>
        /// Returns false when any level of the lookup is absent, so unregistered values are never
        /// hidden.
        /// </summary>
        public static bool HasMappingForEnumProduct(Enum val, ProductCode productCode, ComplianceRegion complianceRegion)
        {
            ConcurrentDictionary<ProductCode, HashSet<ComplianceRegion>> productAndCountryForProductCodeEnum;
            if (!EnumValueProfilesToRemove.TryGetValue(val, out productAndCountryForProductCodeEnum))
            {
                return false;
            }
            HashSet<ComplianceRegion> countryRegion;
            if (!productAndCountryForProductCodeEnum.TryGetValue(productCode, out countryRegion))
            {
                return false;
            }
            return countryRegion.Contains(complianceRegion);
        }
    }

    

}
