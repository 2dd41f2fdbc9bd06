using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Exception;

namespace VALNEVIK.Huxley.UI.Framework.Mapping
{
    /// <summary>
    /// Holds a collection of UI view mappings allowing UI views to locate a view (window with a specific type, but multiple 
    /// possible instances) with a generic instruction SHOW(UIViewType).
    /// </summary>
    public static class UIView
    {
        /// <summary>
        /// One mapping per view type; the first registration stays and later ones are ignored
        /// without error.
        /// </summary>
        private static readonly Dictionary<UIViewType, UIViewMapping> _uiViewMappings = new Dictionary<UIViewType, UIViewMapping>();

        public static void AddMapping(UIViewType viewType, Type containerType, params string[] permissionCodes)
        {
            // Defaults to allowing multiple instances and no instance check for new items.
            UIView.AddMapping(viewType, containerType, false, permissionCodes);
        }

        public static void AddMapping(UIViewType viewType, Type containerType, bool singleInstanceOnly, params string[] permissionCodes)
        {
            // A repeat registration for a view type is silently dropped, unlike UIModel.AddMapping
            // which throws.
            if (!_uiViewMappings.ContainsKey(viewType))
                _uiViewMappings.Add(viewType, BuildNewViewMap(viewType, containerType, singleInstanceOnly, false, permissionCodes));
        }

        public static void AddMapping(UIViewType viewType, Type containerType, bool singleInstanceOnly, bool checkInstanceForNew, params string[] permissionCodes)
        {
            if (!_uiViewMappings.ContainsKey(viewType))
                _uiViewMappings.Add(viewType, BuildNewViewMap(viewType, containerType, singleInstanceOnly, checkInstanceForNew, permissionCodes));
        }

        private static UIViewMapping BuildNewViewMap(UIViewType viewType, Type displayContainer, bool singleInstanceOnly, bool checkInstanceForNew, params string[] permissionCodes)
        {
            UIViewMapping viewMap = new UIViewMapping();
            viewMap.DisplayContainer = displayContainer;
            viewMap.UIViewType = viewType;
            viewMap.SingleInstanceOnly = singleInstanceOnly;
            viewMap.CheckInstanceForNew = checkInstanceForNew;

            // Guards against an explicit null array; an empty params call adds no permission
            // codes.
            if (permissionCodes != null)
                viewMap.ACLPermissionRequired.AddRange(permissionCodes);

            return viewMap;
        }

        /// <summary>
        /// Returns the UI container by enum.
        /// </summary>
        /// <param name="viewType">Type of the view.</param>
        /// <returns>The view mapping, or <b>null</b> if the view type has not been mapped.</returns>
        public static UIViewMapping GetViewType(UIViewType viewType)
        {
            UIViewMapping mapping;
            _uiViewMappings.TryGetValue(viewType, out mapping);
            return mapping;
        }

    }
}
