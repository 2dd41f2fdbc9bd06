// Stand-in for VALNEVIK.Hubble.SDK.Services (the maker's client for a remote analytics service, not
// on a public registry): only the members the library's telemetry calls. The service records what
// it is given as trace lines and in Records; it sends nothing anywhere.
using System.Collections.Generic;
using System.Diagnostics;
using VALNEVIK.Hubble.SDK.Models;

namespace VALNEVIK.Hubble.SDK.Services
{
    public interface IHubbleService
    {
        void Initialize();
        void SetIdentityToken(string identityToken);
        void SetSessionId(string sessionId);
        void SetAttributes(Attributes attributes);
        void Track(TrackableFeature trackable);
    }

    public class HubbleService : IHubbleService
    {
        public HubbleService(HubbleConfiguration configuration)
        {
            Configuration = configuration;
        }

        public HubbleConfiguration Configuration { get; }
        public List<string> Records { get; } = new List<string>();

        public void Initialize() => Record("Initialize client " + Configuration?.ClientId + " version " + Configuration?.FileVersion);
        public void SetIdentityToken(string identityToken) => Record("SetIdentityToken (" + identityToken?.Length + " chars)");
        public void SetSessionId(string sessionId) => Record("SetSessionId " + sessionId);
        public void SetAttributes(Attributes attributes) => Record("SetAttributes " + attributes);
        public void Track(TrackableFeature trackable) => Record("Track " + trackable);

        private void Record(string line)
        {
            Records.Add(line);
            Trace.WriteLine(line, "Hubble");
        }
    }
}
