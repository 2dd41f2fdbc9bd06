/*
 * Tests of the local library path helpers, the local and network path checks, and running code in
 * a transaction scope. The library tests reach MyLocalLibraryPathHelper's private static cached
 * root by reflection. They swap in a fresh Lazy, so the root is resolved, and its folder created,
 * within the test itself, and they restore the original cache afterwards. The transaction tests
 * enlist a volatile resource that records whether it was committed or rolled back.
 */
using System;
using System.IO;
using System.Reflection;
using System.Transactions;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Utilities;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.Network
{
    public class LibraryPathTests
    {
        private static readonly char Separator = Path.DirectorySeparatorChar;

        /// <summary>
        /// Runs the test with the library root resolved afresh, then puts the cached root back and
        /// removes the folder when the test made it.
        /// </summary>
        private static void WithFreshLibraryRoot(Action<MyLocalLibraryPathHelper, string> test)
        {
            var type = typeof(MyLocalLibraryPathHelper);
            // The root is cached in a private static Lazy<string>. Replacing that field is the
            // only way to make the next read resolve the root again.
            var cache = type.GetField("LibraryRootPath", BindingFlags.NonPublic | BindingFlags.Static);
            var resolve = type.GetMethod("GetAndCreateLibraryRootFolder", BindingFlags.NonPublic | BindingFlags.Static);
            // The original Lazy is saved, whether or not it has been evaluated, so other code
            // still sees the same cached root after the test.
            var saved = cache.GetValue(null);
            // Windows ACLs cannot be read under Mono, so the user's documents folder is the root.
            var expected = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), (string)type.GetField("DefaultLibraryRootFolder", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
            // This records whether the folder already existed, so cleanup removes only a folder
            // the test caused to be created.
            var existed = Directory.Exists(expected);
            // Each test gets a new Lazy that calls the private resolver, so the first
            // GetLocalLibraryRoot in the test resolves and creates the folder.
            cache.SetValue(null, new Lazy<string>(() => (string)resolve.Invoke(null, null)));
            try
            {
                test(new MyLocalLibraryPathHelper(), expected);
            }
            finally
            {
                cache.SetValue(null, saved);
                // The non-recursive delete is enough here, because the tests only build file paths
                // and never write files.
                if (!existed && Directory.Exists(expected))
                    Directory.Delete(expected);
            }
        }

        [Fact]
        public void LibraryRoot_IsMadeInDocumentsAndGivesRelativePathsOfItsFiles()
        {
            WithFreshLibraryRoot((helper, expected) =>
            {
                Assert.Equal(expected, helper.GetLocalLibraryRoot());
                Assert.True(Directory.Exists(expected));

                var file = Path.Combine(expected, "Sub", "Co.myox");
                // The upper-cased path still counts as inside the library, so the comparison
                // ignores case.
                Assert.True(helper.IsFileInLibrary(file.ToUpperInvariant()));
                // The relative path keeps a leading separator. For example, on Windows it would be
                // "\Sub\Co.myox".
                Assert.Equal(Separator + Path.Combine("Sub", "Co.myox"), helper.GetRelativePath(file));
            });
        }

        [Fact]
        public void FileInAFolderNamedLikeTheRootButLonger_IsNotInTheLibrary()
        {
            WithFreshLibraryRoot((helper, root) =>
            {
                // The folder's name begins with the root's own path text. The check must compare
                // whole folder names, not string prefixes, and it gives an empty relative path for
                // a file outside the library.
                var file = root + "Old" + Separator + "Co.myox";

                Assert.False(helper.IsFileInLibrary(file));
                Assert.Equal("", helper.GetRelativePath(file));
            });
        }

        [Fact]
        public void LocalMachineNonUncPath_IsAnExistingRootedLocalFolder()
        {
            // The path must be rooted, local, and an existing folder. A missing folder and a
            // relative name are both rejected.
            Assert.True(SqlCeFileUtility.IsLocalMachineNonUncPath(Path.GetTempPath()));
            Assert.False(SqlCeFileUtility.IsLocalMachineNonUncPath(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())));
            Assert.False(SqlCeFileUtility.IsLocalMachineNonUncPath("relative"));
        }

        [Fact]
        public void PathThatIsNoAbsoluteUri_IsNotUnc()
        {
            Assert.False(new PathHelper().IsPathUnc(@"\data"));
        }

        [Fact]
        public void RelativePath_IsNoNetworkPath()
        {
            Assert.False(new PathHelper().IsNetworkPath("Data"));
        }

        [Fact]
        public void TransactionScope_CommitsAfterTheActionAndRollsBackWhenItThrows()
        {
            var committed = new Resource();
            // The action runs inside the scope, and the scope completes after the action returns,
            // so the enlisted resource is committed.
            SqlCeHelper.CallInTransactionScope(() => Transaction.Current.EnlistVolatile(committed, EnlistmentOptions.None));

            var rolledBack = new Resource();
            // The <int> form takes a function. When it throws, the scope is never completed, the
            // resource is rolled back, and the exception still reaches the caller.
            Assert.Throws<InvalidOperationException>(() => SqlCeHelper.CallInTransactionScope<int>(() =>
            {
                Transaction.Current.EnlistVolatile(rolledBack, EnlistmentOptions.None);
                throw new InvalidOperationException();
            }));

            Assert.Equal("Commit", committed.Outcome);
            Assert.Equal("Rollback", rolledBack.Outcome);
        }

        [Fact]
        public void TransactionScope_JoinsTheCallersTransaction()
        {
            // An ambient outer transaction is open, so the helper's scope joins it and does not
            // start its own. Both therefore report the same LocalIdentifier.
            using (new TransactionScope())
            {
                var outer = Transaction.Current.TransactionInformation.LocalIdentifier;

                Assert.Equal(outer, SqlCeHelper.CallInTransactionScope(() => Transaction.Current.TransactionInformation.LocalIdentifier));
            }
        }

        /// <summary>A resource taking part in the transaction, noting how it ended.</summary>
        private class Resource : IEnlistmentNotification
        {
            public string Outcome;

            /// <summary>
            /// Prepare votes yes, which lets a commit go ahead. InDoubt only acknowledges the
            /// enlistment and does not set an outcome.
            /// </summary>
            public void Prepare(PreparingEnlistment enlistment) => enlistment.Prepared();
            public void Commit(Enlistment enlistment) { Outcome = "Commit"; enlistment.Done(); }
            public void Rollback(Enlistment enlistment) { Outcome = "Rollback"; enlistment.Done(); }
            public void InDoubt(Enlistment enlistment) => enlistment.Done();
        }
    }
}
