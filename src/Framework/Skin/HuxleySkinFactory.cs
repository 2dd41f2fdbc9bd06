using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;
using Microsoft.Extensions.DependencyInjection;
using ILogger = VALNEVIK.Huxley.VersionIndependent.Utilities.Logging.ILogger;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    using Exception = System.Exception;
    /// <summary>
    /// Finds skin classes by component type and current skin, and builds each with the skin manager
    /// as its only explicit constructor argument.
    /// </summary>
    public class HuxleySkinFactory : ISkinFactory
    {
        private const string AssemblyName = "Huxley.UI.Component.Skin.dll";
        /// <summary>
        /// Resolved against the application base directory, not the current working directory.
        /// </summary>
        private static readonly string SkinAssembly = Path.Combine(AppDomain.CurrentDomain.BaseDirectory , AssemblyName);
        
        private readonly Assembly _skinAssembly;
        private readonly ISkinManager _skinManager;
        
        /// <summary>
        /// Cache the Factory method for dynamically instantiating each skin
        /// Skins are not needed to the session
        /// </summary>
        private readonly ConcurrentDictionary<Type, ObjectFactory> _cachedFactories;
        
        /// <summary>
        /// Cache skin types, this needs to be done as the resolution of types is expensive.
        /// </summary>
        private readonly ConcurrentDictionary<(Type type, HuxleySkin skin), Type> _cachedSkins;

        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        
        /// <summary>
        /// Initialise a new instance of <see cref="HuxleySkinFactory" />
        /// </summary>
        /// <param name="skinManager"></param>
        public HuxleySkinFactory(ISkinManager skinManager)
        {
            _skinManager = skinManager;
            _skinAssembly = GetAssembly();
            _cachedFactories = new ConcurrentDictionary<Type, ObjectFactory>();
            _cachedSkins = new ConcurrentDictionary<(Type type, HuxleySkin skin), Type>();
        }

        private Assembly GetAssembly()
        {
            var assemblyFilename = SkinAssembly;

            // This is required for runtime formatting. (runs in a VSTO)
            if (!File.Exists(SkinAssembly))
            {
                // Falls back to this framework assembly, so skin classes compiled into it are
                // searched when the separate file is absent.
                assemblyFilename = Assembly.GetExecutingAssembly().Location; // This is the runtime formatter
            }

            // Called once from the constructor, so a load failure surfaces when the factory is
            // built.
            return Assembly.LoadFrom(assemblyFilename);
        }

        /// <summary>
        ///     Create a skin
        /// </summary>
        /// <typeparam name="TComponent"></typeparam>
        /// <param name="component"></param>
        /// <returns></returns>
        public IComponentSkin<TComponent> CreateSkin<TComponent>(TComponent component) where TComponent : Component
        {
            var componentType = typeof(TComponent);
            
            // The key includes the current skin, so after a skin switch the other skin's classes
            // are found without clearing the cache. Null results are cached as well.
            var skinType = _cachedSkins.GetOrAdd((componentType, _skinManager.CurrentSkin), FindSkinType);
            if (skinType == null)
            {
                _logger.Debug($"create empty skin for {componentType.FullName}");
                // A component type with no skin class gets an EmptySkin rather than null.
                return new EmptySkin<TComponent>(_skinManager);
            }
            
            var skinObjectFactory = _cachedFactories.GetOrAdd(skinType, CreateSkinFactory);
            return skinObjectFactory(null, new object[] { _skinManager }) as IComponentSkin<TComponent>;
        }
        
        private Type FindSkinType((Type type, HuxleySkin skin) key)
        {
            Type constructedSkinType = typeof(IComponentSkin<>).MakeGenericType(key.type);
            
            // Open generic types are excluded. The namespace match is a substring test, so a skin
            // name matches any namespace containing that text.
            var skinTypes = _skinAssembly.GetTypes()
                .Where(x => !x.IsGenericType)
                .Where(x => x.Namespace != null)
                .Where(x => x.Namespace.Contains(key.skin.ToString())) // Need to filter out the namespace for the specific skin
                .Where(constructedSkinType.IsAssignableFrom) // Filter on component Skin type
                .ToList();
            
            // Throws inside GetOrAdd, so nothing is cached and every later call for this key
            // searches and throws again.
            if (skinTypes.Count() > 1)
            {
                throw new Exception($"more than one skin classs for {constructedSkinType.FullName}");
            }
            
            return skinTypes.FirstOrDefault();
        }

        private ObjectFactory CreateSkinFactory(Type skinType)
        {
            return ActivatorUtilities.CreateFactory(skinType, new[] {typeof(ISkinManager)});
        }
    }
}
