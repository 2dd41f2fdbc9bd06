/*
 * Tests of two helpers. The first writes a process-information log to a folder. The second applies
 * access entitlements to controls: a control is enabled when any granted key covers it, and
 * unentitled controls are hidden. Entitlements come from a map of keys to controls and a predicate
 * saying which keys are granted.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.Network
{
    public class ProcessAndAccessTests
    {
        [Fact]
        public void ProcessInfoLog_HasARowForThisProcess()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            try
            {
                // The folder is new and empty, so exactly one "ProcessInfo-*.log" file should be
                // found after this call.
                ProcessInfoLogger.WriteLog(folder);

                var lines = File.ReadAllLines(Directory.GetFiles(folder, "ProcessInfo-*.log").Single());
                Assert.StartsWith("Type, DateTime, ThreadId, MachineName, ProcessId, ProcessName", lines[0]);
                // The fifth comma-separated field is ProcessId, matching the header. At least one
                // row must carry this process's id.
                Assert.Contains(lines, line => line.Split(',')[4].Trim() == Process.GetCurrentProcess().Id.ToString());
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void DisableAndEnable_EnablesWhatAnyGrantedEntitlementCovers()
        {
            var sales = new Control();
            var payroll = new Control();
            var both = new Control { ForceDisabled = true };
            var mapping = new Dictionary<string, ICanForceDisabled[]> { { "Sales", new[] { sales, both } }, { "Payroll", new[] { payroll, both } } };

            // Only the "Sales" key is granted. The "both" control appears under Sales and under
            // Payroll, and it starts out disabled.
            UACImplementation.ApplyDisableAndEnable(new[] { sales, payroll, both }, mapping, key => key == "Sales");

            // Payroll's only key is not granted, so it stays disabled. "Both" is enabled, because
            // being covered by one granted key is enough, even though its other key is denied.
            Assert.Equal(new[] { false, true, false }, new[] { sales, payroll, both }.Select(c => c.ForceDisabled));
        }

        [Fact]
        public void Hidden_HidesTheUnentitledAndLeavesTheEntitledAsTheyWere()
        {
            var sales = new Control { ForceHidden = true };
            var payroll = new Control();
            var mapping = new Dictionary<string, ICanForceHidden[]> { { "Sales", new ICanForceHidden[] { sales } }, { "Payroll", new ICanForceHidden[] { payroll } } };

            // Payroll is covered by no granted key, so it is hidden. Sales is granted, so it is
            // left as it was, and since it started hidden it stays hidden.
            UACImplementation.ApplyHidden(new ICanForceHidden[] { sales, payroll }, mapping, key => key == "Sales");

            Assert.True(sales.ForceHidden);
            Assert.True(payroll.ForceHidden);
        }

        /// <summary>
        /// These are plain flags that record what the access code sets on each control.
        /// </summary>
        private class Control : ICanForceDisabled, ICanForceHidden
        {
            public bool ForceDisabled { get; set; }
            public bool ForceHidden { get; set; }
        }
    }
}
