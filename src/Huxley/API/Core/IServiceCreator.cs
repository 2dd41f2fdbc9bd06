/*
 * A factory that gives a library service for a given server and port.
 */
using VALNEVIK.Huxley.Library.API;

namespace VALNEVIK.Huxley.API.Core
{
    public interface IServiceCreator
    {
        ILibraryService CreateLibraryService(string server, int port);
    }
}
