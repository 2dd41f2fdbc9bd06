/*
 * Tests that TelemetryTracker forwards each call to its HubbleService as one text record, that a
 * tracker built with telemetry disabled forwards nothing, and that the public constructor reports
 * a hashed machine-and-user client id through Trace. The service is a HubbleService built with
 * null, whose Records list the test compares with the text it expects. Trackers that take a
 * service are built through the Tracker helper, while the last tracker test builds one through the
 * public constructor. A final test checks that EventPublisher hands a subscriber only events of
 * the subscribed type.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using VALNEVIK.Hubble.SDK.Services;
using VALNEVIK.Huxley.UI.Framework.Utilities.EventPublisher;
using VALNEVIK.Huxley.UI.Framework.Utilities.Telemetry;
using VALNEVIK.Huxley.UI.Framework.Utilities.Telemetry.TrackableMetrics;
using VALNEVIK.Huxley.Utilities.Cryptography;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.Telemetry
{
    public class TelemetryTrackerTests
    {
        // The internal constructor that takes the service, called through reflection: Mono aborts when it
        // checks InternalsVisibleTo, because it cannot load the WPF assembly of AssemblyInfo's ThemeInfo.
        private static TelemetryTracker Tracker(IHubbleService service, bool isTelemetryEnabled) =>
            (TelemetryTracker)Activator.CreateInstance(typeof(TelemetryTracker), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { service, isTelemetryEnabled, "" }, null);

        [Fact]
        public void TrackHelpLaunch_SendsTheHelpMetricsUnderStartup()
        {
            var service = new HubbleService(null);
            // The help screen id is the first argument, yet the expected record lists it third,
            // after control type and parent text.
            Tracker(service, true).TrackHelpLaunch("screen1", "Button", "Sales", "Edge", "120");

            Assert.Equal(new[] { "Track Startup/Help CONTROL_TYPE=Button, PARENT_TEXT=Sales, HELP_SCREEN_ID=screen1, DEFAULT_BROWSER=Edge, DEFAULT_BROWSER_VERSION=120" }, service.Records);
        }

        [Fact]
        public void SetCompanyFileAttributes_SendsAttributesWithTheFixedProductFamily()
        {
            var service = new HubbleService(null);
            Tracker(service, true).SetCompanyFileAttributes("cf1", "Online", "AU", "Plus", "hash", "s1");

            // PRODUCT_FAMILY is not an argument: it comes from TrackableMetricValue.ProductFamily,
            // while the six arguments fill the other six attributes in order.
            Assert.Equal(new[] { "SetAttributes CFID=cf1, CF_TYPE=Online, REGION=AU, PRODUCT=Plus, PRODUCT_FAMILY=" + TrackableMetricValue.ProductFamily + ", SERIAL_NUMBER=hash, COMPANY_FILE_SESSION_ID=s1" }, service.Records);
        }

        [Fact]
        public void DisabledTracker_SendsNothing()
        {
            var service = new HubbleService(null);
            // Built with isTelemetryEnabled false, so each of the three different kinds of call
            // below must leave Records empty.
            var tracker = Tracker(service, false);
            tracker.TrackStartupLaunch();
            tracker.SetIdentityToken("token");
            tracker.TraceReportGeneration("Sales", "Menu", true, 2, "Generate");

            Assert.Empty(service.Records);
        }

        [Fact]
        public void PublicTracker_SendsTheHashedMachineAndUserId_EvenAfterAnInjectedTracker()
        {
            // An injected tracker is made first, so the test shows that one made before does not
            // change what the public tracker reports.
            Tracker(new HubbleService(null), true);
            // The ?. gives null when the subkey is missing and GetValue gives "" when the value is
            // missing; either way the concatenation below still yields a string.
            var machineGuid = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)
                .OpenSubKey(@"SOFTWARE\Microsoft\Cryptography")?.GetValue("MachineGuid", "");
            // The expected client id is the SHA-256 hex of "<MachineGuid>-<UserName>".
            var expected = CryptographyHelper.GenerateSHA256HashedTextAsHexadecimal(machineGuid + "-" + Environment.UserName);
            var lines = new StringWriter();
            // Trace output from the public tracker is captured into the StringWriter through this
            // listener.
            var listener = new TextWriterTraceListener(lines);
            Trace.Listeners.Add(listener);
            try
            {
                new TelemetryTracker("1.0", true).TrackStartupLaunch();
            }
            finally
            {
                // Removed in finally so that a throwing call does not leave the listener in the
                // process-wide Trace.Listeners.
                Trace.Listeners.Remove(listener);
            }
            // Flushed before reading so that any buffered text reaches the StringWriter.
            listener.Flush();

            // The trailing space makes the match fail if anything else follows the hash.
            Assert.Contains("Initialize client " + expected + " ", lines.ToString());
            Assert.Contains("Track Startup/Launch", lines.ToString());
        }

        [Fact]
        public void EventPublisher_DeliversOnlyTheSubscribedEventTypeWithItsData()
        {
            using (var publisher = new EventPublisher())
            {
                IEnterSalesPublishEvent received = null;
                var count = 0;
                // The handler counts deliveries, so count must be 1 after the two publishes below.
                publisher.GetEvent<IEnterSalesPublishEvent>().Subscribe(e => { received = e; count++; });

                // A LogInEvent does not match IEnterSalesPublishEvent and must not reach the
                // handler.
                publisher.Publish(new LogInEvent("ann"));
                publisher.Publish(new EnterSalesRecordedPublishEvent(5, 7));

                Assert.Equal(1, count);
                Assert.IsType<EnterSalesRecordedPublishEvent>(received);
                Assert.Equal(5, received.Id);
                Assert.Equal(7, received.CardId);
            }
        }

    }
}
