namespace VALNEVIK.Huxley.Collaboration.Interfaces.DataContracts
{
    /// <summary>
    /// A speed-test payload; ElapsedMilliseconds is the time the server spent on the request.
    /// </summary>
    public class CloudDiagnosticsData
    {
        public byte[] Payload { get; set; }

        public long ElapsedMilliseconds { get; set; }
    }
}
