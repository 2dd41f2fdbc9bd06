// Stand-in for VALNEVIK.Hubble.SDK.Models (the maker's client for a remote analytics service, not on
// a public registry): only the members the library's telemetry uses. Values are held for the
// recording service in Services.cs; nothing is sent.
using System.Linq;

namespace VALNEVIK.Hubble.SDK.Models
{
    public class Metric
    {
        public Metric(string id, string value)
        {
            Id = id;
            Value = value;
        }

        public string Id { get; }
        public string Value { get; }

        public override string ToString() => Id + "=" + Value;
    }

    public class TrackableFeature
    {
        public TrackableFeature(string feature, string reference)
        {
            Feature = feature;
            Reference = reference;
        }

        public string Feature { get; }
        public string Reference { get; }

        public override string ToString() => Feature + "/" + Reference;
    }

    public class Trackable : TrackableFeature
    {
        public Trackable(string feature, string reference, Metric[] metrics) : base(feature, reference)
        {
            Metrics = metrics;
        }

        public Metric[] Metrics { get; }

        public override string ToString() => base.ToString() + " " + string.Join(", ", Metrics.Select(m => m.ToString()));
    }

    public class Attributes
    {
        public Attributes(Metric[] metrics)
        {
            Metrics = metrics;
        }

        public Metric[] Metrics { get; }

        public override string ToString() => string.Join(", ", Metrics.Select(m => m.ToString()));
    }

    public class HubbleConfiguration
    {
        public HubbleConfiguration(string appId, string apiDeveloperKey, string environmentId, string fileVersion, string huxleyVersion, string clientId)
        {
            AppId = appId;
            ApiDeveloperKey = apiDeveloperKey;
            EnvironmentId = environmentId;
            FileVersion = fileVersion;
            HuxleyVersion = huxleyVersion;
            ClientId = clientId;
        }

        public string AppId { get; }
        public string ApiDeveloperKey { get; }
        public string EnvironmentId { get; }
        public string FileVersion { get; }
        public string HuxleyVersion { get; }
        public string ClientId { get; }
    }
}
