// Stand-in for VALNEVIK.Hubble.SDK.Factories (the maker's client for a remote analytics service, not
// on a public registry): builds the recording service of Services.cs from a configuration.
using VALNEVIK.Hubble.SDK.Models;
using VALNEVIK.Hubble.SDK.Services;

namespace VALNEVIK.Hubble.SDK.Factories
{
    public interface IHubbleFactory
    {
        IHubbleService GetHubbleService();
    }

    public class HubbleFactory : IHubbleFactory
    {
        private readonly HubbleConfiguration _configuration;

        public HubbleFactory(HubbleConfiguration configuration)
        {
            _configuration = configuration;
        }

        public IHubbleService GetHubbleService() => new HubbleService(_configuration);
    }
}
