/*
 * Tests of the cloud network diagnostics. A CloudDiagnosticsMeter gets its service from a fake
 * IUIApplication, which casts the one service it holds to whatever type is asked for. The measured
 * results are then written to logs in a temporary folder, where the test finds them by file-name
 * pattern and reads a column back. The fake service records every payload size and takes 30 ms per
 * download, while reporting 10 ms of server time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using VALNEVIK.Huxley.Collaboration.Interfaces;
using VALNEVIK.Huxley.Collaboration.Interfaces.DataContracts;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.Network
{
    public class CloudDiagnosticsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so each test gets its own empty
        /// folder, and Dispose deletes that folder and everything in it.
        /// </summary>
        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public void Dispose() => Directory.Delete(_folder, true);

        [Fact]
        public void SpeedTests_TimeTheCallersServiceAndAreLogged()
        {
            var service = new DiagnosticsService();
            var meter = new CloudDiagnosticsMeter(new Application(service));

            // The sizes recorded below show that each speed test makes a 1-byte call first,
            // followed by as many calls as the second argument asks for, each one of the requested
            // size.
            var download = meter.MeasureDownloadSpeed(4000, 2);
            var upload = meter.MeasureUploadSpeed(3000, 2);
            CloudDiagnosticsLogger.LogSpeedTestResults(_folder, new[] { download, upload });

            // The server's own 10 ms is taken off each download's 30 ms.
            Assert.InRange(download.TimeTakenMs, 20, 200);
            // The speed is the payload size divided by the time taken. For example, 4000 bytes in
            // 20 ms gives 4000 / 20 = 200.
            Assert.Equal(4000 / download.TimeTakenMs, download.AverageSpeedKBps);
            Assert.Equal(new[] { 1, 4000, 4000 }, service.Downloaded);
            Assert.Equal(new[] { 1, 3000, 3000 }, service.Uploaded);
            Assert.Equal(SpeedTestType.Upload, upload.TestType);
            var lines = File.ReadAllLines(Directory.GetFiles(_folder, "NetworkStatus-SpeedTest-*.log").Single());
            // The first line is skipped as the header. The fourth field of each row holds the test
            // type, and the rows appear in the order the results were passed.
            Assert.Equal(new[] { "Download", "Upload" }, lines.Skip(1).Select(line => line.Split(',')[3].Trim()));
        }

        [Fact]
        public void TraceRoute_ToLoopbackEndsAtTheFirstHopAndIsLogged()
        {
            // The trace route does not use the diagnostics service, so the application can hold
            // null.
            var meter = new CloudDiagnosticsMeter(new Application(null));

            // Only the host is taken from the URL, with the scheme, port and path dropped.
            // Loopback is reached at the first hop, so just one ping result comes back.
            var route = meter.MeasureTraceRoute("http://127.0.0.1:8080/status");
            CloudDiagnosticsLogger.LogTraceRouteResult(_folder, route);

            Assert.Equal("127.0.0.1", route.HostNameOrAddress);
            Assert.Equal("127.0.0.1", route.PingResults.Single().IpAddress);
            var lines = File.ReadAllLines(Directory.GetFiles(_folder, "NetworkStatus-TraceRoute-*.log").Single());
            Assert.StartsWith("TraceRoute", lines[1]);
            Assert.Contains(", 1, ", lines[1]);
        }

        /// <summary>The caller's cloud diagnostics service: 30 ms a download, of which the server spends 10.</summary>
        private class DiagnosticsService : ICloudDiagnosticsService
        {
            public readonly List<int> Downloaded = new List<int>();
            public readonly List<int> Uploaded = new List<int>();

            public CloudDiagnosticsData DownloadData(int bytes)
            {
                Downloaded.Add(bytes);
                Thread.Sleep(30);
                return new CloudDiagnosticsData { Payload = new byte[bytes], ElapsedMilliseconds = 10 };
            }

            /// <summary>
            /// Only the payload length of each upload is recorded.
            /// </summary>
            public void UploadData(CloudDiagnosticsData data) => Uploaded.Add(data.Payload.Length);
        }

        private class Application : IUIApplication
        {
            private readonly ICloudDiagnosticsService _service;

            public Application(ICloudDiagnosticsService service) => _service = service;

            /// <summary>
            /// The cast succeeds only when T is an interface the held service implements, which
            /// here means ICloudDiagnosticsService.
            /// </summary>
            public T CreateCollabService<T>() => (T)_service;
            public IUIContext GetNewContext(UIViewType viewType) => throw new NotSupportedException();
            public string VersionDescription => null;
            public bool LoggedIntoCloud { get; set; }
            public IUICloudContext CloudContext => null;
            public IUIConfig Config => null;
            public Version Version => null;
        }
    }
}
