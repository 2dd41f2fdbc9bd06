/*
 * Tests of framework extension methods: string truncation and casing, file lock detection, loading
 * application assemblies by file prefix, matching open generic types, typed cloning, and the
 * hit-test codes of ResizeDetector.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using VALNEVIK.Huxley.UI.Framework.Extensions;
using VALNEVIK.Huxley.UI.Framework.Forms;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.Utilities
{
    public class FrameworkExtensionsTests
    {
        [Fact]
        public void StringExtensions_TruncateAndPascalText()
        {
            // Six characters with a limit of 3 keep "Hux" and append the suffix; "Hux" already
            // fits, so it comes back unchanged and with no suffix.
            Assert.Equal("Hux...", "Huxley".Truncate(3, "..."));
            Assert.Equal("Hux", "Hux".Truncate(3, "..."));
            // Only the first letter is raised: "huxley ledger" gives "Huxley ledger", not "Huxley
            // Ledger".
            Assert.Equal("Huxley ledger", "huxley ledger".ToPascalText());
        }

        [Fact]
        public void IsLocked_TellsWhetherAnotherHandleHoldsTheFile()
        {
            // GetTempFileName creates an empty file, which the finally block deletes.
            var file = new FileInfo(Path.GetTempFileName());
            try
            {
                // A handle with FileShare.None makes IsLocked true; once it is disposed, IsLocked
                // turns false.
                using (new FileStream(file.FullName, FileMode.Open, FileAccess.Read, FileShare.None))
                    Assert.True(file.IsLocked());
                Assert.False(file.IsLocked());
            }
            finally
            {
                file.Delete();
            }
        }

        [Fact]
        public void InApplication_LoadsTheAssembliesWhoseFileStartsWithThePrefix()
        {
            // With the prefix "Huxley.UI", Huxley.UI.Framework is included and Huxley.Stubs is
            // not.
            var names = typeof(MRUManager).Assembly.InApplication("Huxley.UI").Select(a => a.GetName().Name).ToList();

            Assert.Contains("Huxley.UI.Framework", names);
            Assert.DoesNotContain("Huxley.Stubs", names);
            Assert.Contains("Moq", typeof(Moq.Mock).Assembly.InThisApplication().Select(a => a.GetName().Name));
        }

        [Fact]
        public void IsAssignableTo_MatchesOpenGenericsThroughInterfacesAndBaseTypes()
        {
            // List<int> matches IEnumerable<> through an interface, SortedSetOfInt matches
            // SortedSet<> through its base type, and string matches neither.
            Assert.True(typeof(List<int>).IsAssignableTo(typeof(IEnumerable<>)));
            Assert.True(typeof(SortedSetOfInt).IsAssignableTo(typeof(SortedSet<>)));
            Assert.False(typeof(string).IsAssignableTo(typeof(IList<>)));
        }

        private class SortedSetOfInt : SortedSet<int> { }

        [Fact]
        public void Clone_ReturnsTheCopyAsTheAskedType()
        {
            var original = new[] { 1, 2 };
            // The copy comes back as int[], as a different array with equal elements.
            var copy = original.Clone<int[]>();
            Assert.NotSame(original, copy);
            Assert.Equal(original, copy);
        }

        [Fact]
        public void Calculate_GivesTheHitTestCodeRelativeToTheRectangle()
        {
            // The rectangle is 200 by 100 with a border of 4, and the points below are relative to
            // it, so 198 lies within the right border and 98 within the bottom one.
            var detector = new ResizeDetector(new Rectangle(100, 100, 200, 100), 4);

            // Top-left corner (1,1) gives 13, right edge 11, bottom edge 15, bottom-right corner
            // 17, and the inner point (50,50) gives zero.
            Assert.Equal(new IntPtr[] { (IntPtr)13, (IntPtr)11, (IntPtr)15, (IntPtr)17, IntPtr.Zero },
                new[] { new Point(1, 1), new Point(198, 50), new Point(50, 98), new Point(198, 98), new Point(50, 50) }.Select(detector.Calculate));
            // An empty rectangle with a zero border is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => new ResizeDetector(Rectangle.Empty, 0));
        }
    }
}
