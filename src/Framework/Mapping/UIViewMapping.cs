/*
 * Holds view registration data: per-view settings with a required-role list, a static registry of
 * controller types per container type, and static lists of which views react to which
 * notifications. UIViewController is filled by AddMapping and read by GetControllers.
 * UIViewTypeNotification is filled by its Inject methods and queried with notification arguments
 * or a view type. Both static classes keep process-wide state that only grows.
 */
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Exception;
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Framework.Mapping
{
    public class UIViewMapping
    {
        public UIViewType UIViewType;
        public Type DisplayContainer;
        public bool SingleInstanceOnly;
        public bool CheckInstanceForNew;
        public List<string> ACLPermissionRequired = new List<string>();

        /// <summary>
        /// True when at least one of the user's roles has a Role value in ACLPermissionRequired, so
        /// an empty list gives false for every user.
        /// </summary>
        public bool IsUserInAnyRole(IUIUser user)
        {
            return user.Roles.Any(role => ACLPermissionRequired.Contains(role.Role));
        }

        public string PermissionListString
        {
            get
            {
                // Null and empty lists render the same placeholder. Otherwise items are joined by
                // commas with no spaces, e.g. A and B give [A,B].
                if (ACLPermissionRequired == null || ACLPermissionRequired.Count == 0)
                {
                    return "[<empty>]";
                }

                return $"[{String.Join(",", ACLPermissionRequired.ToArray())}]";
            }
        }
    }

    public static class UIViewController
    {
        private static readonly Dictionary<Type, Dictionary<Type, object>> _viewControllerMappings =
            new Dictionary<Type, Dictionary<Type, object>>();

        public static void AddMapping(Type containerType, Type controllerType, object objParameter)
        {
            if (!_viewControllerMappings.ContainsKey(containerType))
            {
                _viewControllerMappings.Add(containerType, new Dictionary<Type, object>());
            }

            var dicTypeControllers = _viewControllerMappings[containerType];
            
            // A controller type may be registered once per container, and a second registration
            // throws. The container entry created above stays in place.
            if (!dicTypeControllers.ContainsKey(controllerType))
            {
                dicTypeControllers.Add(controllerType, objParameter);
            }
            else
            {
                throw new HuxleyUIException(UIExceptionCode.DuplicateControllerForContainerMapping);
            }
        }

        /// <summary>
        /// Returns the stored inner dictionary itself, so changes a caller makes to it alter the
        /// registry.
        /// </summary>
        public static Dictionary<Type, object> GetControllers(Type typeofContainer)
        {
            if (_viewControllerMappings.TryGetValue(typeofContainer, out var controller))
            {
                return controller;
            }

            // Without an exact entry, the first registered key that is a base type or interface of
            // the container wins, in dictionary enumeration order. For example, controllers
            // registered for a base form type serve any subclass that has none of its own.
            foreach (var type in _viewControllerMappings.Keys.Where(type => type.IsAssignableFrom(typeofContainer)))
            {
                return _viewControllerMappings[type];
            }

            throw new HuxleyUIException(UIExceptionCode.NoControllersDefinedForContainer);
        }
    }

    public static class UIViewTypeNotification
    {
        /// <summary>
        /// These are lists rather than dictionaries, so a view may pair with many values, and
        /// repeated injections add duplicate pairs.
        /// </summary>
        private static readonly List<KeyValuePair<Type, UIViewType>> _uiViewUIViewTypeMappings =
            new List<KeyValuePair<Type, UIViewType>>();

        private static readonly List<KeyValuePair<Type, Type>> _uiViewTypeMappings =
            new List<KeyValuePair<Type, Type>>();

        private static readonly List<KeyValuePair<UIViewType, UIViewType>> _uiViewTypeToUIViewTypeMappings =
            new List<KeyValuePair<UIViewType, UIViewType>>();

        public static void InjectUIViewTypeMappings(List<KeyValuePair<Type, UIViewType>> maps)
        {
            foreach (var map in maps)
            {
                _uiViewUIViewTypeMappings.Add(map);
            }
        }

        public static void InjectViewTypeMappings(List<KeyValuePair<Type, Type>> maps)
        {
            foreach (var map in maps)
            {
                _uiViewTypeMappings.Add(map);
            }
        }

        public static void InjectUIViewTypeToUIViewTypeMappings(List<KeyValuePair<UIViewType, UIViewType>> maps)
        {
            foreach (var map in maps)
            {
                _uiViewTypeToUIViewTypeMappings.Add(map);
            }
        }

        private static bool ViewListensForUIViewTypeChange(Type formType, UIViewType uiViewType)
        {
            return _uiViewUIViewTypeMappings.Any(s => s.Key == formType && s.Value == uiViewType);
        }

        private static bool ViewListensForTypeChange(Type formType, Type notifiedType)
        {
            return _uiViewTypeMappings.Any(s => s.Key == formType && s.Value == notifiedType);
        }

        /// <summary>
        /// A view reacts when it is paired with either the notification's view type or its notified
        /// type, compared by exact equality.
        /// </summary>
        public static bool ViewListensForChange(Type formType, UINotificationArgs args)
        {
            return ViewListensForUIViewTypeChange(formType, args.ViewType) ||
                   ViewListensForTypeChange(formType, args.NotifiedType);
        }

        /// <summary>
        /// The query is lazy, so pairs injected before enumeration are included, and a duplicated
        /// pair yields the same view type twice.
        /// </summary>
        public static IEnumerable<UIViewType> GetListeningFormsOnIndirectOpen(UIViewType uiViewType)
        {
            return _uiViewTypeToUIViewTypeMappings.Where(s => s.Key == uiViewType).Select(s => s.Value);
        }
    }
}
