/*
 * Cache of online file display info that can replace the whole cached set, return it, or append a
 * single file to what is already cached.
 */
using VALNEVIK.Huxley.Collaboration.Interfaces.DataContracts;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    public interface ILibraryOnlineFileInfoCache
    {
        IEnumerable<CloudFileDisplayInfo> GetCachedOnlineFileInfo();
        void CacheOnlineFileInfo(IEnumerable<CloudFileDisplayInfo> onlineFiles);
        void AppendFileToExistingCache(CloudFileDisplayInfo onlineFile);
    }
}
