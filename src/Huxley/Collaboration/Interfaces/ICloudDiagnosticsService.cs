using VALNEVIK.Huxley.Collaboration.Interfaces.DataContracts;

namespace VALNEVIK.Huxley.Collaboration.Interfaces
{
    /// <summary>
    /// The cloud service the speed tests talk to, created by the caller's application.
    /// </summary>
    public interface ICloudDiagnosticsService
    {
        CloudDiagnosticsData DownloadData(int bytes);

        void UploadData(CloudDiagnosticsData data);
    }
}
