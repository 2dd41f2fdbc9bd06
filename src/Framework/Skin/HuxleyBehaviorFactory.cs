using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.DependencyInjection;
using VALNEVIK.Huxley.UI.Framework.Extensions;
using VALNEVIK.Huxley.UI.Framework.StyleBehavior;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    using Exception = System.Exception;
    /// <summary>
    ///     Represents a factory for <see cref="IBehavior" />
    /// </summary>
    public class HuxleyBehaviorFactory : IBehaviorFactory
    {
        #region Constructors

        /// <summary>
        ///     Initialise a new instance of <see cref="HuxleyBehaviorFactory" />
        /// </summary>
        /// <param name="skinManager"></param>
        /// <param name="skinFactory"></param>
        /// <param name="skinConfiguration"></param>
        /// <param name="typeProvider"></param>
        public HuxleyBehaviorFactory(ISkinManager skinManager, ISkinFactory skinFactory,
            ISkinConfiguration skinConfiguration, ITypeProvider typeProvider)
        {
            // Each dependency is checked before any field is set, so a null argument leaves no
            // half-built factory.
            if (typeProvider == null)
            {
                throw new ArgumentNullException(nameof(typeProvider));
            }

            if (skinManager == null)
            {
                throw new ArgumentNullException(nameof(skinManager));
            }

            if (skinFactory == null)
            {
                throw new ArgumentNullException(nameof(skinFactory));
            }

            if (skinConfiguration == null)
            {
                throw new ArgumentNullException(nameof(skinConfiguration));
            }

            _typeProvider = typeProvider;
            _cachedBehaviours = new ConcurrentDictionary<Type, Type>();
            _cachedFactories = new ConcurrentDictionary<Type, ObjectFactory>();
            // Behaviour constructors are resolved through this provider, since
            // CreateBehaviourFactory declares no explicit constructor arguments.
            _serviceProvider = new BehaviourDependencyResolver(skinManager, skinFactory, skinConfiguration, this);
            // The type list is read once here, so FindBehaviour only ever searches the types the
            // provider returned at construction.
            _registeredTypes = _typeProvider.GetTypes(typeof(IComponentBehavior<>)).ToList();

            // Keys are held weakly, so tracking a control never keeps it alive, and its entry goes
            // when the control is collected.
            _attachedComponents = new ConditionalWeakTable<Component, object>();
        }

        #endregion

        #region Implementation of IBehaviorFactory

        /// <summary>
        ///     Create a behavior <see cref="IConnector" /> for the given component
        /// </summary>
        /// <typeparam name="TComponent"></typeparam>
        /// <param name="component"></param>
        /// <returns></returns>
        public IConnector CreateBehavior<TComponent>(TComponent component) where TComponent : Component
        {
            // A null component returns null here, whereas the non-generic overload throws.
            if (component == null)
            {
                return default;
            }

            // Matches on the static type TComponent, not the runtime type, so a control passed as
            // its base type gets the base type's behaviour. CreateBehaviorType uses GetType()
            // instead.
            return CreateBehavior(typeof(TComponent), component);
        }

        /// <summary>
        ///     Create a behavior <see cref="IConnector" /> for the given component
        /// </summary>
        /// <param name="componentType"></param>
        /// <param name="component"></param>
        /// <returns></returns>
        public IConnector CreateBehavior(Type componentType, Component component)
        {
            if (component == null)
            {
                throw new ArgumentNullException(nameof(component));
            }

            if (componentType == null)
            {
                throw new ArgumentNullException(nameof(componentType));
            }

            // Misses are cached too. A component type with no behaviour stores null and is never
            // searched again. FindBehaviour may run more than once if two threads miss together.
            var behaviourType = _cachedBehaviours.GetOrAdd(componentType, FindBehaviour);
            if (behaviourType == null)
            {
                return null;
            }

            // A component gets at most one connector through this overload. A repeat call returns
            // null instead of connecting again.
            if (_attachedComponents.TryGetValue(component, out var _))
            {
                return null;
            }

            var connector = CreateBehavior(behaviourType, componentType, component);
            if (connector != null)
            {
                // Recorded only after creation and Connect succeed, so a component whose creation
                // threw can be tried again.
                _attachedComponents.Add(component, new object());
            }

            return connector;
        }

        /// <summary>
        ///     Create a behavior <see cref="IConnector"/> for the given component
        /// </summary>
        /// <typeparam name="TComponent"></typeparam>
        /// <param name="component"></param>
        /// <returns></returns>
        public IConnector CreateBehavior<TComponent, TBehavior>(TComponent component) where TComponent : Component where TBehavior : IComponentBehavior<TComponent>
        {
            if (component == null)
            {
                return default(IConnector);
            }

            // This path skips both the behaviour lookup and the attached-components check, and
            // records nothing in that table.
            return CreateBehavior(typeof(TBehavior), typeof(TComponent), component);
        }


        /// <summary>
        ///     Create a behavior <see cref="IConnector"/> for the given component
        /// </summary>
        /// <param name="behaviorType"></param>
        /// <param name="componentType"></param>
        /// <param name="component"></param>
        /// <returns></returns>
        public IConnector CreateBehavior(Type behaviorType, Type componentType, Component component)
        {
            if (component == null)
            {
                throw new ArgumentNullException(nameof(component));
            }

            if (behaviorType == null)
            {
                throw new ArgumentNullException(nameof(behaviorType));
            }

            if (componentType == null)
            {
                throw new ArgumentNullException(nameof(componentType));
            }

            var behaviorObjectFactory = _cachedFactories.GetOrAdd(behaviorType, CreateBehaviourFactory);
            // No explicit arguments are passed, so every behaviour constructor parameter must be
            // resolvable from _serviceProvider.
            var behaviour = behaviorObjectFactory(_serviceProvider, null);
            
            if (behaviour == null) throw new Exception($"Could not create behavior {behaviorType}");
            
            // For a GridView component this is DefaultConnector<GridView>.
            var connectorType = typeof(DefaultConnector<>).MakeGenericType(componentType);
            // The connector constructor takes the behaviour and the component as explicit
            // arguments, in that order, which matches the array passed below.
            var connectorObjectFactory = _cachedFactories.GetOrAdd(connectorType, ct => CreateConnectorFactory(ct, behaviorType, componentType));
            
            // No service provider is needed here because both constructor arguments are supplied
            // explicitly.
            var connector = (IConnector)connectorObjectFactory(null, new[] { behaviour, component });
            
            // Connect runs before returning, so callers receive an already connected instance.
            connector.Connect();
            
            return connector;
        }

        private ObjectFactory CreateBehaviourFactory(Type behaviourType)
        {
            // Behaviours and connectors use constructor injection
            return ActivatorUtilities.CreateFactory(instanceType: behaviourType, argumentTypes: Type.EmptyTypes);
        }

        private ObjectFactory CreateConnectorFactory(Type connectorType, Type behaviourType, Type componentType)
        {
            return ActivatorUtilities.CreateFactory(instanceType: connectorType, argumentTypes: new[] {behaviourType, componentType});
        }

        /// <summary>
        /// For a Button, this looks for registered types assignable to
        /// IComponentBehavior&lt;Button&gt;, open generic behaviours closed over Button. A behaviour
        /// written for the component type sorts before a generic one, then a direct implementation
        /// sorts first because false orders before true. It returns null when nothing matches.
        /// </summary>
        private Type FindBehaviour(Type componentType)
        {
            var registeredType = typeof(IComponentBehavior<>).MakeGenericType(componentType);

            return _registeredTypes
                .Select(x => x.IsGenericTypeDefinition ? CloseBehaviour(x, componentType) : x)
                .Where(x => x != null && registeredType.IsAssignableFrom(x))
                .OrderBy(x => x.IsGenericType)
                .ThenBy(x => !x.IsDirectImplementation(registeredType)) // Prefer direct implementation of registered type
                .FirstOrDefault();
        }

        /// <summary>
        /// Null for an abstract definition or one whose constraints the component type does not meet.
        /// </summary>
        private static Type CloseBehaviour(Type behaviourType, Type componentType)
        {
            if (behaviourType.IsAbstract || behaviourType.GetGenericArguments().Length != 1)
            {
                return null;
            }

            try
            {
                return behaviourType.MakeGenericType(componentType);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Singleton instance of <see cref="IBehaviorFactory" />
        /// </summary>
        public static IBehaviorFactory Instance { get; } = new HuxleyBehaviorFactory(HuxleySkinManager.Instance
            , new HuxleySkinFactory(HuxleySkinManager.Instance), SkinConfiguration.Instance, new DefaultTypeProvider());


        #endregion

        private readonly ITypeProvider _typeProvider;
        private readonly IServiceProvider _serviceProvider;

        /// <summary>
        /// List of all registered IComponentBehaviour implementations
        /// </summary>
        private readonly List<Type> _registeredTypes;
        
        /// <summary>
        /// Cache the behaviours to reduce indexing time
        /// Skins/Behaviours are not needed to the session
        /// </summary>
        private readonly ConcurrentDictionary<Type, Type> _cachedBehaviours;

            /// <summary>
        /// Cache the Factory method for dynamically instantiating the Connector/Behaviour pair
        /// Skins/Behaviours are not needed to the session
        /// </summary>
        private readonly ConcurrentDictionary<Type, ObjectFactory> _cachedFactories;
        
        /// <summary>
        /// Keep tabs on which components have a control
        /// This is to stop multiple connections to a control.
        /// </summary>
        private readonly ConditionalWeakTable<Component, object> _attachedComponents;
    }
}
