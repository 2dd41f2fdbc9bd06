/*
 * Hands out the four skinning objects given to its constructor, choosing by exact equality with
 * the requested type.
 */
using System;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    internal sealed class BehaviourDependencyResolver : IServiceProvider
    {
        private readonly ISkinManager _skinManager;
        private readonly ISkinFactory _skinFactory;
        private readonly ISkinConfiguration _skinConfiguration;
        private readonly IBehaviorFactory _behaviorFactory;

        internal BehaviourDependencyResolver(ISkinManager skinManager,
            ISkinFactory skinFactory, ISkinConfiguration skinConfiguration, 
            IBehaviorFactory behaviorFactory)
        {
            _skinManager = skinManager;
            _skinFactory = skinFactory;
            _skinConfiguration = skinConfiguration;
            _behaviorFactory = behaviorFactory;
        }

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(ISkinManager))
            {
                return _skinManager;
            }

            if (serviceType == typeof(ISkinFactory))
            {
                return _skinFactory;
            }

            if (serviceType == typeof(IBehaviorFactory))
            {
                return _behaviorFactory;
            }

            if (serviceType == typeof(ISkinConfiguration))
            {
                return _skinConfiguration;
            }

            // Any other type throws instead of returning null, and so does a subtype or another
            // interface an object also implements, so an unmet dependency fails at the point of
            // resolution.
            throw new ArgumentException($"Cannot resolve type: {serviceType}");
        }
    }
}
