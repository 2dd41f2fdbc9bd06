/*
 * Checks the localisation helpers against the resource lexicon. The tests cover region keys
 * winning over base keys, placeholder filling, parameter lists, culture date patterns, enum texts
 * with and without a profile, enum value lists a profile can hide, and splitting flag enums. The
 * two static profiles differ only by region, so any difference in text comes from the region key.
 */
using System;
using System.Globalization;
using System.Linq;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Mapping;
using VALNEVIK.Huxley.UI.Utilities;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.Resources
{
    public class LocalisationTests
    {
        private static readonly IUIProductProfile PlusAU = new TestProfile(ProductCode.Plus, ComplianceRegion.AU);
        private static readonly IUIProductProfile PlusNZ = new TestProfile(ProductCode.Plus, ComplianceRegion.NZ);

        /// <summary>
        /// Fixes date formatting to the invariant culture, so the expected patterns do not depend
        /// on the machine.
        /// </summary>
        private class InvariantCulture : ICulture
        {
            public CultureInfo CultureInfo => CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// Named like the product's enum so its values find the product's resource keys; the values
        /// hidden here stay out of the product enum's registry.
        /// </summary>
        private enum UIExceptionCode
        {
            Ok,
            DataNoLongerValid,
            MissingContext
        }

        /// <summary>
        /// None is zero, and the other values are single bits, so any combination splits back into
        /// its set bits.
        /// </summary>
        [Flags]
        private enum Access
        {
            None = 0,
            Read = 1,
            Write = 2,
            Delete = 4
        }

        [Fact]
        public void GetLocalisedText_TakesTheRegionKeyBeforeTheBaseKeyAndFillsThePlaceholders()
        {
            // One key gives different text for NZ and AU. A key with no entry comes back unchanged
            // as its own text.
            Assert.Equal("0800 000 000", LocalisationUtils.GetLocalisedText("Enum_SupportNumber", PlusNZ));
            Assert.Equal("1300 000 000", LocalisationUtils.GetLocalisedText("Enum_SupportNumber", PlusAU));
            Assert.Equal("You don't have permission to do this in Huxley Plus. Ask your administrator for access.",
                LocalisationUtils.GetLocalisedText("Enum_ExceptionCodes_UserPermissionInsufficient", PlusAU));
            Assert.Equal("An unknown error occurred. If it keeps happening, contact VALNEVIK support.",
                LocalisationUtils.GetLocalisedText("Enum_ExceptionCodes_UnknownError", PlusAU));
            Assert.Equal("No_Such_Key", LocalisationUtils.GetLocalisedText("No_Such_Key", PlusAU));
        }

        [Fact]
        public void GetLocalisedParameterList_LocalisesStringsAndEnumsAndKeepsOtherValues()
        {
            // The string is treated as a key and the enum is localised, but the integer 5 passes
            // through untouched.
            var list = new object[] { "Enum_SupportNumber", API.Enums.UIExceptionCode.MissingContext, 5 }.GetLocalisedParameterList(PlusAU);

            Assert.Equal(new object[] { "1300 000 000", "The context is missing.", 5 }, list);
        }

        [Fact]
        public void FormattedDates_UseTheCompanyCulturesShortAndLongPatterns()
        {
            var date = new DateTime(2026, 3, 4);

            // Invariant culture uses MM/dd/yyyy for the short pattern and "dddd, dd MMMM yyyy" for
            // the long one.
            Assert.Equal("03/04/2026", LocalisationUtils.GetFormattedDateShort(date, new InvariantCulture()));
            Assert.Equal("Wednesday, 04 March 2026", LocalisationUtils.GetFormattedDateLong(date, new InvariantCulture()));
        }

        [Fact]
        public void EnumText_IsLocalisedWithOrWithoutAProfile()
        {
            Assert.Equal("The context is missing.", API.Enums.UIExceptionCode.MissingContext.GetLocalisedText());
            Assert.Equal("Huxley Standard", ProductCode.Standard.GetLocalisedText(PlusAU));
        }

        [Fact]
        public void EnumValueLists_GiveEveryValueAndNoTextForOneHiddenForTheProfile()
        {
            // This registration is static and stays for later tests. It hides MissingContext only
            // for Basics in NZ.
            ProfilesToRemoveEnumValues.AddMapping(UIExceptionCode.MissingContext, ProductCode.Basics, ComplianceRegion.NZ);

            var basicsNZ = typeof(UIExceptionCode).GetEnumLocalisedValues<int>(new TestProfile(ProductCode.Basics, ComplianceRegion.NZ));
            var plusNZ = typeof(UIExceptionCode).GetEnumLocalisedValues<int>(PlusNZ);

            // A hidden value keeps its numeric key but gets null text. Ok has no resource entry,
            // so it falls back to its name, and the Plus NZ list still has text for value 2.
            Assert.Equal(new[] { 0, 1, 2 }, basicsNZ.Select(t => t.NumericKey));
            Assert.Equal(new[] { "Ok", "The data is no longer valid. Close the window and open it again.", null }, basicsNZ.Select(t => t.Value));
            Assert.Equal("The context is missing.", plusNZ[2].Value);
        }

        [Fact]
        public void SplitEnumBitFlagValues_GivesTheSetFlagsAndNoneOnlyForNone()
        {
            // Read | Delete is 1 | 4, which is 5, and it splits into Read and Delete in ascending
            // order. Zero is the only input expected to give None.
            Assert.Equal(new[] { Access.Read, Access.Delete }, EnumHelperExtensionMethods.SplitEnumBitFlagValues(Access.Read | Access.Delete).ToArray());
            Assert.Equal(new[] { Access.None }, EnumHelperExtensionMethods.SplitEnumBitFlagValues(Access.None).ToArray());
        }
    }
}
