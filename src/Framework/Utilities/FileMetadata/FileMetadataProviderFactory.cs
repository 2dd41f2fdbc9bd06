/*
 * Picks the metadata provider type registered for a schema version, falling back to a lower
 * registered version, and creates a new instance on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALNEVIK.Huxley.UI.Framework.Utilities.FileMetadata
{
	public class FileMetadataProviderFactory
	{

		private readonly Dictionary<int, Type> _metaDataProvidersDictionary = new Dictionary<int, Type>
		{
			{74, typeof (FileMetadataProvider)},
		};

		public IFileMetadataProvider CreateInstance(int dbVersion)
		{
			if (!_metaDataProvidersDictionary.TryGetValue(dbVersion, out var dataProviderType))
			{
				dataProviderType = GetClosestProviderMatch(dbVersion);
			}
			return Activator.CreateInstance(dataProviderType) as IFileMetadataProvider;
		}

		private Type GetClosestProviderMatch(int dbVersion)
		{
			// Walks the entries in reverse and returns the first key at or below dbVersion. With
			// only 74 registered, 80 matches 74 and 50 falls through to the first entry, so both
			// yield FileMetadataProvider.
			foreach (var entry in _metaDataProvidersDictionary.Reverse())
			{
				if (dbVersion >= entry.Key)
				{
					return entry.Value;
				}
			}

			return _metaDataProvidersDictionary.Values.First();
		}
	}
}
