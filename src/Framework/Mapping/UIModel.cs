using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.General;

namespace VALNEVIK.Huxley.UI.Framework.Mapping
{
    /// <summary>
    /// Maintains a dictionary mapping interface types in the presentation layer that define the interface that a UI model must support
    /// to the concrete types that provide the underlying data for the specified interface.
    /// </summary>
    /// <remarks>
    /// At present this mapping is static, with no infrastructure to populate it dynamically when the framework is set up.
    /// This means that applications using the framework will need to include code to initialise this map as required.
    /// <para>
    /// It is important to note that for any given underlying data type there can be one and only one corresponding
    /// presentation type.
    /// </para>
    /// </remarks>
    public static class UIModel
    {
        /// <summary>
        /// Key is the UI model type, value is the business object type it wraps; a null value marks
        /// a model with no business object behind it. Keys are unique, values may repeat.
        /// </summary>
        private static readonly Dictionary<Type, Type> _uiModelMapping = new Dictionary<Type, Type>();
        /// <summary>
        /// Only models linked to a real view appear here; a model absent from this map counts as
        /// linked to UIViewType.None.
        /// </summary>
        private static readonly Dictionary<Type, HashSet<UIViewType>> _uiModelLinkedViewMapping = new Dictionary<Type, HashSet<UIViewType>>();

        #region Managing Type Mappings

        /// <summary>
        /// Adds a mapping from a UI Model type to the type that defines the underlying data supporting the UI model.
        /// </summary>
        /// <param name="uiType">The UI Model type.</param>
        /// <param name="wrappedType">The underlying data supporting the UI Model type.</param>
        /// <param name="viewType">The UI View type this UIModel needs to be linked to.</param>
        /// <remarks>The <paramref name="wrappedType"/> can be null, in which case it represents a UI model that is
        /// not backed by a business object. This may be used for mapping dashboard or drill-down pages, which have no
        /// corresponding business object, but conforms to the UI model interface.</remarks>
        public static void AddMapping(Type uiType, Type wrappedType, params UIViewType[] viewType)
        {
            // Registering the same UI model twice is an error rather than an overwrite, so startup
            // code must add each model once (or call ClearAllMappings first).
            if (_uiModelMapping.ContainsKey(uiType))
            {
                throw new HuxleyUIException(UIExceptionCode.DuplicateModelMapping);
            }

            _uiModelMapping.Add(uiType, wrappedType);
            //Passing UIViewType.None as argument is equal to passing null.
            //With null, when we find view it means that the model is for any view.(For models which are not directly backed by view e.g. validators).
            //Each UIModel can be linked to multiple UIViews.
            if (viewType.IsEmpty())
            {
                // UIViewType.None is never stored, so this call only marks the intent;
                // GetLinkedView reports None for any model with no entry.
                SetLinkedView(uiType, UIViewType.None);
            }
            else
            {
                foreach (var type in viewType)
                {
                    SetLinkedView(uiType, type);
                }
            }
        }

        private static void SetLinkedView(Type uiType, UIViewType viewType)
        {
            // Filtering None here keeps a None passed alongside real views out of the set, so that
            // model matches only its real views.
            if (viewType != UIViewType.None)
            {
                if (!_uiModelLinkedViewMapping.ContainsKey(uiType))
                {
                    _uiModelLinkedViewMapping[uiType] = new HashSet<UIViewType>();
                }
                _uiModelLinkedViewMapping[uiType].Add(viewType);
            }
        }

        private static IEnumerable<UIViewType> GetLinkedView(Type uiModeltype)
        {
            HashSet<UIViewType> viewTypes;
            if (!_uiModelLinkedViewMapping.TryGetValue(uiModeltype, out viewTypes))
            {
                // A fresh set is returned on a miss so callers can never alter the stored map
                // through it.
                return new HashSet<UIViewType> { UIViewType.None };
            }

            return viewTypes;
        }

        /// <summary>
        /// Checks Whether Given propertyname or one of its mapping is exposed or exist in Domain object or not.
        /// </summary>
        private static bool IsPropertyExposedInUIModel(Type uiObjectType, Type busObjType, string propertyName)
        {
            //Currently all Domain object properties are directly matched with with UIModels.
            //It is possible that additional property mappings can be done in future,
            //hence checking mapped as well as direct properties.
            if (uiObjectType.GetProperty(propertyName) != null) return true;

            // Passing a null key matches the property on any mapped row, not just one keyed entry.
            return UIModelProperty.GetUIModelPropertyNames(uiObjectType, busObjType, propertyName, null).Any();
        }

        #endregion

        #region UI to BusObj Mapping

        /// <summary>
        /// Gets the single UI Model Type from the list of provide Model Types by matching with the Property Name.
        /// </summary>
        /// <param name="uiTypes">List of UI Model Types.</param>
        /// <param name="busObjType">The business object in whose context we are trying to fetch UI Model type.</param>
        /// <param name="propertyName">Domain object Property Name with which we are trying to match to the exposed property in UI Model Type.</param>
        /// <returns>Single UI Type object.</returns>
        public static Type GetSingleUIModelType(IEnumerable<Type> uiTypes, Type busObjType, string propertyName)
        {
            //Convert to List and do length check
            IList<Type> uiTypeList = uiTypes.ToListWithCheck();

            //If for any given interface type there are multiple UI types in the list AND property name contain values
            //then we need to find the specific type to use based on matching properties
            if ((uiTypeList.Count > 1) && (string.IsNullOrEmpty(propertyName) == false))
            {
                //get the UI Type that exposes Given Property Name.
                return (from uiType in uiTypeList where IsPropertyExposedInUIModel(uiType, busObjType, propertyName) == true select uiType).FirstOrDefault()
                       //None of UIType have Property Name requested, fall back to the first Type. 
                       ?? uiTypeList.FirstOrDefault();
            }
            //If we could not find a proper ui Type or the property name was not supplied then just fall back to returning the first type in the list
            return uiTypeList.FirstOrDefault();
        }

        /// <summary>
        /// Gets the single UI Model Type from the list of provide Model Types by matching with  view type.
        /// </summary>
        /// <param name="uiTypes">List of UI Model Types.</param>
        /// <param name="viewType">Current View Type.</param>
        /// <returns>Single UI Type object.</returns>
        public static Type GetSingleUIModelType(IEnumerable<Type> uiTypes, UIViewType viewType)
        {
            //Convert to List and do length check
            IList<Type> uiTypeList = uiTypes.ToListWithCheck();

            //If for any given interface type there are multiple UI types in the list
            //then we need to find the specific type to use based on the linked views
            if (uiTypeList.Count > 1)
            {
                // The first model in list order whose linked views include viewType wins; if none
                // matches, the first model is used whatever its views.
                return (from type in uiTypeList where GetLinkedView(type).Any(linkedViewType => linkedViewType == viewType) select type).FirstOrDefault() ?? uiTypeList.FirstOrDefault();
            }
            //If we could not find a proper ui Type then just fall back to returning the first type in the list
            return uiTypeList.FirstOrDefault();
        }

        #endregion

        #region BusObj to UI Mapping

        /// <summary>
        /// Gets one or more UI model interfaces based on the presented type of the provided business object.
        /// </summary>
        /// <param name="businessObject">The underlying business object/value object</param>
        /// <returns>A collection of one or more UI model interfaces.</returns>
        public static IEnumerable<Type> GetUIModelTypeForBusinessObjectType(object businessObject)
        {
            if (businessObject != null)
            {
                Type bustype = businessObject.GetType();

                // We need to work out if this is a customer or a supplier or employee.
                var objectAsCard = businessObject as Huxley.API.Entities.ICard;
                if (objectAsCard != null)
                {
                    // The assignments run in sequence so the last matching CardType decides; a
                    // card type not listed here keeps the runtime type.
                    bustype = objectAsCard.Type == Huxley.API.Entities.CardType.Customer ? typeof (Huxley.API.Entities.ICustomer) : bustype;
                    bustype = objectAsCard.Type == Huxley.API.Entities.CardType.Employee ? typeof (Huxley.API.Entities.IEmployee) : bustype;
                    bustype = objectAsCard.Type == Huxley.API.Entities.CardType.Personal ? typeof (Huxley.API.Entities.IPersonal) : bustype;
                    bustype = objectAsCard.Type == Huxley.API.Entities.CardType.Supplier ? typeof(Huxley.API.Entities.ISupplier) : bustype;
                    bustype = objectAsCard.Type == Huxley.API.Entities.CardType.NotSpecified ? typeof(Huxley.API.Entities.ICard) : bustype;
                }

                // We need to examine payment details to find which type we should return
                if (bustype.GetInterfaces().Contains(typeof(Huxley.API.ValueObjects.IPaymentDetails)))
                {
                    // Only objects that also implement ICardPaymentDetails are split into card or
                    // bank; other payment details keep their runtime type.
                    var objectAsPayment = businessObject as Huxley.API.ValueObjects.ICardPaymentDetails;
                    if (objectAsPayment != null)
                    {
                        // Any one of card name, number or authorisation code being non-blank makes
                        // it a card payment; all three blank or whitespace means bank payment.
                        if (!string.IsNullOrWhiteSpace(objectAsPayment.CardName) ||
                            !string.IsNullOrWhiteSpace(objectAsPayment.CardNumber) ||
                            !string.IsNullOrWhiteSpace(objectAsPayment.AuthorisationCode))
                        {
                            bustype = typeof(Huxley.API.ValueObjects.ICardPaymentDetails);
                        }
                        else
                        {
                            bustype = typeof(Huxley.API.ValueObjects.IBankPaymentDetails);
                        }
                    }
                }

                // Continues with the resolved Type, which may now be an interface rather than the
                // runtime class.
                return GetUIModelTypeForBusinessObjectType(bustype);
            }

            return null;
        }

        /// <summary>
        /// Gets one or more UI model interfaces based on the presented business object type.
        /// </summary>
        /// <param name="type">The Type of a business object (e.g. a class that implements <see cref="Huxley.API.Entities.ICustomer"/> or
        /// <see cref="Huxley.API.ValueObjects.IBankPaymentDetails"/>.</param>
        /// <returns>A collection of one or more UI model interfaces.</returns>
        public static IEnumerable<Type> GetUIModelTypeForBusinessObjectType(Type type)
        {
            // An exact match on the wrapped type comes first; all UI models wrapping that type are
            // returned, since several may share one business type.
            if (_uiModelMapping.ContainsValue(type))
            {
                return (_uiModelMapping.Where(y => y.Value == type).Select(x => x.Key));
            }

            // Identify the UI model that supports the UI 
            foreach (var kvp in _uiModelMapping)
            {
                // Second pass: a mapped wrapped type that implements the requested type, e.g. a
                // mapped ICustomer when asked for ICard. Dictionary enumeration order decides
                // between several candidates.
                Type lookupType = kvp.Value;
                Type[] interfaces = lookupType != null ? lookupType.GetInterfaces() : Type.EmptyTypes;

                if (interfaces.Contains(type)) // Found? 
                {
                    return (_uiModelMapping.Where(y => y.Value == lookupType)
                                                    .Select(x => x.Key));
                }
            }

            // At this point we haven't found a callout model for the specific implementer. 
            // The type we've been given might be presenting a set of interfaces.
            // At this point, we now need to walk through the type's interfaces in the
            // order they are presented; as it is possible to have interface inheritance to discriminate
            // between two distinct interfaces that the implementer may flag. 
            // e.g. IUnapplied (a general interface type) vs IUnappliedSupplier (a 
            // more specific type).
            //
            // Having ascertained a set of possible interfaces we now need to walk
            // the interfaces to find a UI callout that supports the interface - starting with the
            // most specific (the way things are sorted) and falling back to any remaining 
            // interfaces the implementing type supports.

            IEnumerable<Type> ifaces = type.GetSortedInterfaces();
            // Last pass: the requested type's own interfaces in sorted order, so a more specific
            // interface is tried before a general one it inherits from.
            foreach (Type iFace in ifaces)
            {
                if (_uiModelMapping.ContainsValue(iFace))
                {
                    return (_uiModelMapping.Where(y => y.Value == iFace)
                                                    .Select(x => x.Key));
                }
            }

            // Null, not an empty sequence, when nothing matches; callers must check for it.
            return null;
        }

        #endregion

        #region Query Mapping

        /// <summary>
        /// Gets one of the business (domain/entity) object interface associated with the specified UI model.
        /// </summary>
        /// <param name="domainObject">The underlying business object.</param>
        /// <returns>The  business (domain/entity) object interface associated with the specified UI model or <b>null</b> if the
        /// UI model has not been mapped or the models underlying type has no corresponding business object (e.g. it is a
        /// dashboard page).</returns>
        public static Type GetBusinessObjectTypeForUIModelType(IUIObject domainObject)
        {
            // domainObject must not be null; GetType on null throws.
            return GetBusinessObjectTypeForUIModelType(domainObject.GetType());
        }

        /// <summary>
        /// Gets one of the business (domain/entity) object interface associated with the specified UI model.
        /// </summary>
        /// <param name="type">The UI model in question (a <see cref="Type"/> object representing an interface, not an instance of a class).</param>
        /// <returns>The  business (domain/entity) object interface associated with the specified UI model or <b>null</b> if the
        /// UI model has not been mapped or the models underlying type has no corresponding business object (e.g. it is a
        /// dashboard page).</returns>
        public static Type GetBusinessObjectTypeForUIModelType(Type type)
        {
            // Returns the stored value even when it is null (a model with no business object), so
            // a null result does not always mean unmapped.
            if (_uiModelMapping.ContainsKey(type))
            {
                return _uiModelMapping[type];
            }

            // ContainsKey above throws on a null key, so this guard is only reached for a non-null
            // type.
            if (type != null)
            {
                Type[] interfaces = type.GetInterfaces();

                // An implementing class resolves through the first of its interfaces that is
                // mapped, in reflection order.
                foreach (Type uiType in interfaces)
                {
                    if (_uiModelMapping.ContainsKey(uiType))
                    {
                        return _uiModelMapping[uiType];
                    }
                }
            }

            return null;
        }

        public static IEnumerable<KeyValuePair<Type, Type>> GetAllMappings()
        {
            // Projects to a lazy sequence over the live dictionary; adding mappings while
            // enumerating it throws.
            return _uiModelMapping.Select(t => new KeyValuePair<Type, Type>(t.Key, t.Value));
        }

        #endregion

        public static void ClearAllMappings()
        {
            // Both maps are cleared together so no linked-view entry outlives its model mapping.
            _uiModelMapping.Clear();
            _uiModelLinkedViewMapping.Clear();
        }
    }
}
