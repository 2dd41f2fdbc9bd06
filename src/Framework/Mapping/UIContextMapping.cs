/*
 * Holds a process-wide table from view type to the context type used for that view. AddMapping
 * inserts or replaces an entry. GetContextType returns the view's own entry, or else the Default
 * view's entry, and throws a HuxleyUIException when neither exists.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API;
using MT = VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework;
using VALNEVIK.Huxley.UI.Framework.Exception;

namespace VALNEVIK.Huxley.UI.Framework.Mapping
{
    public static class UIContextMapping
    {
        static readonly Dictionary<MT.UIViewType, Type> _viewSpecialContextMappings = new Dictionary<MT.UIViewType, Type>();

        public static void AddMapping(MT.UIViewType containerType, Type specialContextType)
        {
            // Create mapping, overrides won't be a problem
            if (!_viewSpecialContextMappings.ContainsKey(containerType))
            {
                _viewSpecialContextMappings.Add(containerType, null);
            }

            // A later call for the same view type replaces the type stored by an earlier one.
            _viewSpecialContextMappings[containerType] = specialContextType;
        }

        public static Type GetContextType(MT.UIViewType typeofContainer)
        {
            // A view mapped to null returns null here rather than falling back to the Default
            // entry.
            if (_viewSpecialContextMappings.ContainsKey(typeofContainer))
            {
                return _viewSpecialContextMappings[typeofContainer];
            }
            if (_viewSpecialContextMappings.ContainsKey(MT.UIViewType.Default))
            {
                return _viewSpecialContextMappings[MT.UIViewType.Default];
            }
            throw new HuxleyUIException(UIExceptionCode.NoContextDefinedForViewType);
        }
    }
}
