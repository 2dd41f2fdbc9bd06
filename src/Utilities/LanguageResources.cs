namespace VALNEVIK.Huxley.UI.Utilities
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Resources;
    using Resources;

    /// <summary>
    /// Resource manager instance caches resources as they are accessed. For performance considerations 
    /// this class caches all the resource strings for a given culture info class. In this way having 
    /// a long lived resource manager instance at the top of the stack preserves all resources that 
    /// have been acquired.
    /// </summary>
    internal class LanguageResources
    {
        /// <summary>
        /// Local field representing the lexicon cache of all string resources.
        /// </summary>
        private readonly Dictionary<string, string> _lexicon = new Dictionary<string, string>();

        /// <summary>
        /// Initializes a new instance of the LanguageResources type.
        /// </summary>
        public LanguageResources()
        {
            LoadResources();
        }

        /// <summary>
        /// Retrieve a named resource from the efficient and fast language resource manager.
        /// </summary>
        /// <param name="key">The resource strings key.</param>
        /// <returns>NULL if the resource is not found, otherwise the string found at the key.</returns>
        /// <remarks>
        /// This method will return null to the caller if the requested resource is not found in the dictionary or
        /// if there is an issue with holding in memory any of the resources from the resource file batch load.
        /// </remarks>
        public string GetResource(string key)
        {
            // Keys are compared with case, as the default dictionary comparer does.
            if (!_lexicon.ContainsKey(key))
            {
                return null;
            }

            return _lexicon[key];
        }

        /// <summary>
        /// Performs a batch load of all resources from the localisation resource.
        /// </summary>
        private void LoadResources()
        {
            _lexicon.Clear();

            // Only the invariant culture set is loaded, with fallback, so every lookup uses one
            // language whatever the UI culture.
            ResourceSet embeddedResources = Languages.ResourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, true);

            foreach (DictionaryEntry resource in embeddedResources)
            {
                // Only add entries of good quality string values.
                var key = resource.Key as string;
                var value = resource.Value as string;
                // Non-string resources such as images are skipped so GetResource only returns
                // strings.
                if (key != null && value != null)
                    _lexicon.Add(key, value);
            }
        }
    }
}
