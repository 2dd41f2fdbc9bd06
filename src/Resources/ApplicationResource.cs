namespace VALNEVIK.Huxley.UI.Resources
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Reflection;
    using System.Resources;

    /// <summary>
    /// Gives access to the shared images and designer resource sets. Names are given relative to the
    /// VALNEVIK root namespace, e.g. "Huxley.UI.Resources.Images.Skin2010.res".
    /// </summary>
    public class ApplicationResource
    {
        private const string RootNamespace = "VALNEVIK.";
        private const string ResourceSetExtension = ".res";

        /// <summary>
        /// Looks up the image <paramref name="name"/> in the image set of <paramref name="assembly"/>.
        /// </summary>
        public bool TryGetImage(string name, string assembly, out Bitmap img)
        {
            try
            {
                img = GetResourceManager(assembly + ".Images", false).GetObject(name) as Bitmap;
            }
            catch (MissingManifestResourceException)
            {
                img = null;
            }

            return img != null;
        }

        /// <summary>
        /// Gets a designer resource manager over the named resource set.
        /// </summary>
        public ComponentResourceManager GetResourceManager(string resourceName, bool ignoreCase)
        {
            if (resourceName.EndsWith(ResourceSetExtension))
            {
                resourceName = resourceName.Substring(0, resourceName.Length - ResourceSetExtension.Length);
            }

            return new NamedResourceManager(RootNamespace + resourceName, typeof(ApplicationResource).Assembly) { IgnoreCase = ignoreCase };
        }

        /// <summary>
        /// A designer resource manager over a resource set named by its manifest name.
        /// </summary>
        private class NamedResourceManager : ComponentResourceManager
        {
            private readonly ResourceManager _resourceManager;

            public NamedResourceManager(string baseName, Assembly assembly)
            {
                _resourceManager = new ResourceManager(baseName, assembly);
            }

            protected override ResourceSet InternalGetResourceSet(CultureInfo culture, bool createIfNotExists, bool tryParents)
            {
                return _resourceManager.GetResourceSet(culture, createIfNotExists, tryParents);
            }
        }
    }
}
