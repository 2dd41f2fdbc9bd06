/*
 * Records which screen and component types have skinning switched on. ScreenOn and ComponentOn
 * append a type and return the same instance for chaining, and the Is methods test membership.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    public class SkinConfiguration : ISkinConfiguration
    {
        private readonly List<Type> _screensOn;
        private readonly List<Type> _componentsOn;

        public SkinConfiguration()
        {
            _screensOn = new List<Type>();
            _componentsOn = new List<Type>();
        }

        /// <summary>
        /// Membership is by exact type, so a subclass of a listed type is not on. Adding a type
        /// twice leaves a duplicate that does not change the result.
        /// </summary>
        public bool IsScreenOn(Type screen)
        {
            return _screensOn.Contains(screen);
        }

        public bool IsComponentOn(Type component)
        {
            return _componentsOn.Contains(component);
        }
        
        public ISkinConfiguration ScreenOn<TType>()
        {
            return ScreenOn(typeof(TType));
        }

        public ISkinConfiguration ComponentOn<TType>()
        {
            return ComponentOn(typeof(TType));
        }

        public ISkinConfiguration ScreenOn(Type screen)
        {
            _screensOn.Add(screen);
            return this;
        }

        public ISkinConfiguration ComponentOn(Type component)
        {
            _componentsOn.Add(component);
            return this;
        }

        /// <summary>
        /// One process-wide instance, although the public constructor still allows separate ones.
        /// </summary>
        public static ISkinConfiguration Instance { get; } = new SkinConfiguration();
    }
}
