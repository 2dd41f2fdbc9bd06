/*
 * Tests small value types and lookups in the model-properties layer. These cover the
 * change-dependency lookup built from attributes, a keyed bag that can create defaults,
 * dirty-property tracking and mapping-summary equality. They also cover dates flagged as period
 * 13, the version type, company file names for display, and the document action conversion.
 * DependantsModelBase and DependantsModel carry the attributes the lookup reads; the other values
 * are built inline in each test.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.UI.API.AutoUpdates;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.Contracts
{
    /// <summary>
    /// NotifyChangeFor on Quantity here and DependsOn on the subclass's Summary both make Quantity
    /// a dependee; the subclass's entry is expected to merge the two.
    /// </summary>
    public class DependantsModelBase
    {
        [NotifyChangeFor("Total")]
        public virtual int Quantity { get; set; }

        public virtual int Total { get; set; }
    }

    public class DependantsModel : DependantsModelBase
    {
        [DependsOn("Quantity")]
        public virtual string Summary { get; set; }
    }

    public class ValueTests
    {
        private class BaseModel { }
        private class DerivedModel : BaseModel { }

        [Fact]
        public void Dependants_LookupMapsEachDependeeToItsDependants()
        {
            // Searches the given assembly for types derived from the base and keys the result by
            // model type.
            var lookup = Dependants.GetDependantsLookup(typeof(DependantsModelBase), new List<Assembly> { typeof(ValueTests).Assembly });

            Assert.Equal(new[] { "Total" }, lookup[typeof(DependantsModelBase)].Value.GetDependants("Quantity"));
            // The order of dependants is not fixed, so the names are sorted before comparing.
            Assert.Equal(new[] { "Summary", "Total" }, lookup[typeof(DependantsModel)].Value.GetDependants("Quantity").OrderBy(name => name));
        }

        [Fact]
        public void StateBag_StoresTheDefaultItCreates()
        {
            // With a factory, the bag creates, stores and returns a default on first read, so the
            // Add is kept. Without one, a missing key reads as null.
            var bag = new StateBag<string, List<int>>(() => new List<int>());
            bag["a"].Add(1);

            Assert.Equal(new[] { 1 }, bag["a"]);
            Assert.Null(new StateBag<string, List<int>>()["a"]);
        }

        [Fact]
        public void DirtyPropertiesTracker_MatchesASubtypeMappingToItsBaseEntry()
        {
            var tracker = new DirtyPropertiesTracker();
            // Marking and then resetting leaves Name on BaseModel recorded as not dirty.
            tracker.SetDirtyProperty(new UIPropertyMappingSummary("Name", typeof(BaseModel), null, false));
            tracker.ResetDirtyProperties();

            // A summary for DerivedModel matches the BaseModel entry, while a property never
            // recorded counts as absent.
            Assert.False(tracker.IsPropertyAbsentOrDirty(new UIPropertyMappingSummary("Name", typeof(DerivedModel), null, false)));
            Assert.True(tracker.IsPropertyAbsentOrDirty(new UIPropertyMappingSummary("Other", typeof(BaseModel), null, false)));
        }

        [Fact]
        public void UIPropertyMappingSummary_WithoutAMappedTypeDiffersFromATypedOne()
        {
            // A null mapped type does not compare equal to a typed summary with the same property
            // name.
            Assert.False(new UIPropertyMappingSummary("Name", null, null, false).Equals(new UIPropertyMappingSummary("Name", typeof(BaseModel), null, false)));
        }

        [Fact]
        public void Period13DateTime_WritesAndParsesTheStarPrefix()
        {
            // Period 13 is written as a star before the formatted date. Parsing that text sets
            // IsPeriod13 again and keeps the same date.
            var text = new Period13DateTime(new DateTime(2024, 6, 30), true).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            Assert.Equal("*2024-06-30", text);

            Assert.True(Period13DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsed));
            Assert.True(parsed.IsPeriod13);
            Assert.Equal(new DateTime(2024, 6, 30), parsed.DateTimeValue);
        }

        [Fact]
        public void HuxleyVersion_ComparesAndWritesPackageAndFileVersions()
        {
            // The asserts expect minor 105 to appear as 1.5 in ToString and build 1230045 as
            // 123.45 in FileVersion, while PackageVersion keeps the raw parts.
            var version = new HuxleyVersion(new Version(2, 105, 1230045));

            Assert.Equal("2.1.5", version.ToString());
            Assert.Equal("2.105.1230045", version.PackageVersion);
            Assert.Equal("2.1.123.45", version.FileVersion);
            // Minor 105 against 104 under the same major differs only in its last written part,
            // and is classed as Patch.
            Assert.Equal(VersionChangeType.Patch, version.CompareVersion(new HuxleyVersion(new Version(2, 104, 9999999))));
        }

        [Fact]
        public void HuxleyVersion_AnOlderMajorIsNoChangeAndEmptyIsAllZeros()
        {
            // Comparing against a newer major gives None rather than a change.
            Assert.Equal(VersionChangeType.None, new HuxleyVersion(new Version(1, 1205, 5)).CompareVersion(new HuxleyVersion(new Version(2, 100, 0))));
            Assert.Equal("0.0.0.0", HuxleyVersion.Empty.FileVersion);
        }

        [Fact]
        public void CompanyFileInformation_ShowsTheFileNameAndReadsTheCloudId()
        {
            var id = Guid.NewGuid();

            // The instance call with a stored server-prefixed name keeps the extension, while the
            // static call on a plain path with the same flags drops it.
            Assert.Equal("Clearwater.myox", new CompanyFileInformation { CompanyFileName = "server*/files/Clearwater.myox" }.GetCompanyFileNameForDisplay(true, true));
            Assert.Equal("Clearwater", CompanyFileInformation.GetCompanyFileNameForDisplay("/files/Clearwater.myox", true, true));
            // A name made of CLOUD: followed by a Guid gives that Guid back.
            Assert.Equal(id, new CompanyFileInformation { CompanyFileName = "CLOUD:" + id }.GetCloudFileId());
        }

        [Fact]
        public void UIDocumentAction_ConvertsBothWays()
        {
            // Every UIDocumentAction value must survive a round trip through DocumentAction.
            foreach (UIDocumentAction action in Enum.GetValues(typeof(UIDocumentAction)))
            {
                Assert.Equal(action, action.ConvertUIDocumentActionToDocumentAction().ConvertDocumentActionToUIDocumentAction());
            }
            Assert.Equal(DocumentAction.ToBeEmailed, UIDocumentAction.ToBeEmailed.ConvertUIDocumentActionToDocumentAction());
        }
    }
}
