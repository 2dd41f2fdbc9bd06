using System;

namespace VALNEVIK.Huxley.Collaboration.Interfaces.DataContracts
{
    public static class CloudDiagnosticsDataFactory
    {
        private static readonly Random Random = new Random();

        /// <summary>
        /// A payload of the given size filled with random bytes, so no transport can shrink it.
        /// </summary>
        public static CloudDiagnosticsData CreateNewData(int bytes)
        {
            var payload = new byte[bytes];
            lock (Random)
            {
                Random.NextBytes(payload);
            }

            return new CloudDiagnosticsData { Payload = payload };
        }
    }
}
