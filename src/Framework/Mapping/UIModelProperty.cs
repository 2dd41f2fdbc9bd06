using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Framework.Mapping
{
    /// <summary>
    /// Caches, per UI model type, how its properties map to business object properties and which
    /// properties trigger secondary validation. Entries are built on first request and never
    /// rebuilt, so later mapping changes in UIModel do not reach a type already cached.
    /// </summary>
    public static class UIModelProperty
    {
        /// <summary>
        /// Per UI model type: UI property name to one or more business property mappings. The inner
        /// dictionaries are not concurrent and are only read after being published.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, Dictionary<string, UIPropertyMappingSummary[]>> _propertyNameMap
                                        = new ConcurrentDictionary<Type, Dictionary<string, UIPropertyMappingSummary[]>>();

        private static readonly ConcurrentDictionary<Type, Dictionary<string, UIPropertyMappingSummary[]>>
            _secondaryValidationProperties = new ConcurrentDictionary<Type, Dictionary<string, UIPropertyMappingSummary[]>>();

        #region Secondary Validation Properties

        /// <summary>
        /// Gets the names of properties on the UI model that has secondary validation when the specified property on the UI model has been modified. 
        /// </summary>
        /// <param name="uiObjectType">The UI Model containing the property in question.</param>
        /// <param name="uiObjectPropertyName">The name of the property on the UI Model that you want to find the secondary validation property/properties for.</param>
        /// <returns>List of UIModel properties containing secondary validations</returns>
        public static IEnumerable<UIPropertyMappingSummary> GetSecondaryValidationPropertyNames(Type uiObjectType, string uiObjectPropertyName)
        {
            // Null rather than an empty sequence for missing input or an unknown property.
            if (uiObjectType == null || string.IsNullOrEmpty(uiObjectPropertyName)) return null;

            if (!_secondaryValidationProperties.ContainsKey(uiObjectType))
                PopulateSecondaryValidationProperties(uiObjectType);

            if (_secondaryValidationProperties.ContainsKey(uiObjectType))
            {
                var dictionaryEntry = _secondaryValidationProperties[uiObjectType];
                if (dictionaryEntry != null && dictionaryEntry.ContainsKey(uiObjectPropertyName))
                    return dictionaryEntry[uiObjectPropertyName];
            }

            return null;
        }

        /// <summary>
        /// Gets the names of properties on the UI model that has secondary validation that matches given mapping.
        /// </summary>
        /// <param name="uiObjectType">UIModel Type.</param>
        /// <param name="mapping">UIPropertyMappingSummary mapping.</param>
        /// <returns>List of secondary property names with properties.</returns>
        public static IEnumerable<UIPropertyMappingSummary> GetSecondaryValidationPropertyNames(Type uiObjectType, UIPropertyMappingSummary mapping)
        {
            // Make sure the property name dictionary has been populated.
            if (!_secondaryValidationProperties.ContainsKey(uiObjectType))
                PopulateSecondaryValidationProperties(uiObjectType);

            var names = new List<UIPropertyMappingSummary>();
            // GetUIPropertyMappings returns null for a type it cannot map, which would throw in
            // this loop.
            foreach (var item in GetUIPropertyMappings(uiObjectType))
            {
                foreach (var summary in item.Value)
                {
                    // Reference or operator equality on UIPropertyMappingSummary decides the
                    // match; every UI property carrying that mapping contributes its secondary
                    // properties.
                    if (summary == mapping)
                    {
                        var secondaryNames = GetSecondaryValidationPropertyNames(uiObjectType, item.Key);
                        if (secondaryNames != null)
                            names.AddRange(secondaryNames);
                    }
                }
            }

            return names;
        }

        /// <summary>
        /// Creates the mapping dictionary for any properties with secondary validation.
        /// </summary>
        /// <param name="uiObjectType"></param>
        private static void PopulateSecondaryValidationProperties(Type uiObjectType)
        {
            // Two threads may both build the map for the same type; the last one stored wins. Both
            // results come from the same reflection, so they agree.
            if (!_secondaryValidationProperties.ContainsKey(uiObjectType))
            {
                var mapping = new Dictionary<string, UIPropertyMappingSummary[]>();
                var properties = uiObjectType.GetProperties();

                foreach (var property in properties)
                {
                    // Inherited attributes are included, so overriding properties keep their base
                    // mappings.
                    var attributes = property.GetCustomAttributes(typeof(SecondaryValidationPropertyMappingAttribute), true);

                    if (attributes.Length > 0)
                    {
                        var summaries = new List<UIPropertyMappingSummary>();
                        var secondaryValidationAttributes = attributes.OfType<SecondaryValidationPropertyMappingAttribute>();
                        foreach (var secondaryValidationAttribute in secondaryValidationAttributes)
                        {
                            // The object type is the business object type mapped to the UI model for which we're building the mapping.
                            var objectType = UIModel.GetBusinessObjectTypeForUIModelType(uiObjectType);

                            var summary = new UIPropertyMappingSummary(secondaryValidationAttribute.PropertyName, objectType, null, false);
                            summaries.Add(summary);
                        }

                        // Only add entries if there are values in the mapped array - it is possible
                        // that decorating code could miss all local mappings.
                        if (summaries.Count() != 0)
                        {
                            // GetProperties can return the same name twice when a property is
                            // hidden with new; the later one replaces the earlier.
                            if (!mapping.ContainsKey(property.Name))
                                mapping.Add(property.Name, summaries.ToArray());
                            else
                                mapping[property.Name] = summaries.ToArray();
                        }
                    }
                }

                // TryAdd then assign publishes the finished map even if another thread added an
                // entry first; no entry is ever published without its map.
                _secondaryValidationProperties.TryAdd(uiObjectType, mapping);
                _secondaryValidationProperties[uiObjectType] = mapping;
            }
        }
        #endregion

        #region BusinessObject Property Name Mapping
        /// <summary>
        /// Gets the name of a property exposed on the business object from which the specified UI model is created for the
        /// property on the UI model.
        /// </summary>
        /// <param name="uiObjectType">The UI Model containing the property in question.</param>
        /// <param name="uiObjectPropertyName">The name of the property on the UI Model that you want to find the corresponding property on the
        /// underlying business object for.</param>
        /// <returns>A string representing the business object property name that corresponds to the UI model property
        /// specified.</returns>
        /// <remarks>
        /// The UI model may reference different types of business object that expose the same property - this can occur
        /// when UI layer collapses mutlitple related BO interfaces onto a single set of fields. In such cases all the
        /// BO types that expose properties are returned from this method so that validation can then differentiate
        /// between individual types when creating metdata. Typically when collapsing fields a property would reference
        /// only one type (the case handles pulling in properties from <see cref="Huxley.API.Entities.ICustomer"/> and
        /// <see cref="Huxley.API.Entities.ISupplier"/> under the ICore.Card.BillTo property. A naive application could
        /// all occur when gathering the <c>GetValidationResults</c> - in this case only the matching result should be
        /// returned.
        /// </remarks>
        public static UIPropertyMappingSummary[] GetBusinessObjectPropertyName(Type uiObjectType, string uiObjectPropertyName)
        {
            // Make sure the PropertyNameMap has been populated.
            if (!_propertyNameMap.ContainsKey(uiObjectType))
                PopulatePropertyNameMappingDictionary(uiObjectType);

            // Null is returned both when the type has no entry and when the property has no
            // mapping.
            if (_propertyNameMap.ContainsKey(uiObjectType))
            {
                var dictionaryEntry = _propertyNameMap[uiObjectType];
                if (dictionaryEntry != null && dictionaryEntry.ContainsKey(uiObjectPropertyName))
                    return dictionaryEntry[uiObjectPropertyName];
            }

            return null;
        }
        #endregion

        #region UIModel Property Name Mapping

        /// <summary>
        /// Gets the UI Model property names for the given Business Entity Object.
        /// </summary>
        /// <param name="uiObjectType">UI Object Type  string .</param>
        /// <param name="busObjType">The Business Object type.</param>
        /// <param name="businessObjectPropertyName">Name of the business object property to check - if <b>null</b> then all property
        /// names will be returned.</param>
        /// <param name="key">The key to filter on.</param>
        /// <returns>A string array containing all the property names of the UI model</returns>
        public static string[] GetUIModelPropertyNames(Type uiObjectType, Type busObjType, string businessObjectPropertyName, int? key)
        {
            // A UI property name is added at most once per call, even when several of its mappings
            // match.
            IList<string> propertyNames = new List<string>();
            var dictionary = GetUIPropertyMappings(uiObjectType);
            if (dictionary != null)
            {
                // Should we return all or specific?
                bool returnAll = string.IsNullOrEmpty(businessObjectPropertyName);

                foreach (var kvp in dictionary)
                {
                    // Given the possibility of multiple mappings to the same UI property name the UI model
                    // we need to await until all name mappings have been checked before adding the UI property name
                    string propertyName = null;
                    if (returnAll)
                    {
                        propertyName = kvp.Key;
                    }
                    else
                    {
                        // Every mapping on the property is checked; any one that matches marks the
                        // property.
                        foreach (var summary in kvp.Value)
                        {
                            if (summary.PropertyName.Equals(businessObjectPropertyName))
                            {
                                // Need to check the object type that supports this property if we have one defined - if we do not
                                // then we can assume that the primary type of the UI model supports the referenced property
                                if (summary.MappedType == null || (summary.MappedType == busObjType || summary.MappedType.IsAssignableFrom(busObjType)))
                                {
                                    // Now check to see if this matches the row we are after
                                    if (key.HasValue)
                                    {
                                        // key is compared by value against MappedKey, so a keyed
                                        // request never matches a mapping with a null key.
                                        if (key.Equals(summary.MappedKey))
                                        {
                                            propertyName = kvp.Key;
                                        }
                                    }
                                    else
                                    {
                                        propertyName = kvp.Key;
                                    }
                                }
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(propertyName))
                    {
                        propertyNames.Add(propertyName);
                    }
                }
            }

            return propertyNames.ToArray();
        }

        /// <summary>
        /// Gets the the domain entity types that this UI Model class has mappings for, based on the string tagging the
        /// <see cref="BusinessEntityPropertyMappingAttribute"/> for mapped properties.
        /// </summary>
        /// <param name="uiObjectType">The model in question (a <see cref="Type"/> object representing an interface, not an instance of a class).</param>
        /// <returns>An enumeration containing zero or more entity data interface types that the specific UI model
        /// has mappings for.</returns>
        public static IEnumerable<Type> GetBusinessObjectMappedTypes(Type uiObjectType)
        {
            var dictionary = GetUIPropertyMappings(uiObjectType);
            if (dictionary != null)
            {
                IList<Type> types = new List<Type>();
                foreach (var kvp in dictionary)
                {
                    foreach (var summary in kvp.Value)
                    {
                        // Each distinct type is listed once; a null MappedType is swapped for the
                        // model's business type, which can itself add null to the list.
                        var type = summary.MappedType;

                        // If we haven't provided another object type then the type will just default to the UI model type for which we're building the mapping.
                        if (type == null)
                        {
                            type = UIModel.GetBusinessObjectTypeForUIModelType(uiObjectType);
                        }

                        if (!types.Contains(type))
                        {
                            types.Add(type);
                        }
                    }
                }

                return types;
            }

            // Null when the type could not be mapped at all, as opposed to an empty list for a
            // model with no mapped properties.
            return null;
        }

        /// <summary>
        /// Gets an enumeration of all Property Mappings that are possible against a given UI Model. Includes declared
        /// mappings against references to other model objects.
        /// </summary>
        /// <param name="uiObjectType">The model in question.</param>
        /// <returns>An enumeration of  UIModel properties mapped from the BO.</returns>
        public static IEnumerable<KeyValuePair<string, UIPropertyMappingSummary[]>> GetUIPropertyMappings(Type uiObjectType)
        {
            // Make sure the PropertyNameMap has been populated.
            if (!_propertyNameMap.ContainsKey(uiObjectType))
                PopulatePropertyNameMappingDictionary(uiObjectType);

            if (_propertyNameMap.ContainsKey(uiObjectType))
            {
                var dictionaryEntry = _propertyNameMap[uiObjectType];
                if (dictionaryEntry != null)
                {
                    return dictionaryEntry;
                }
            }
            return null;
        }

        /// <summary>
        /// Populates the property name mapping dictionary.
        /// </summary>
        /// <param name="uiObjectType">Type of the ui object.</param>
        private static void PopulatePropertyNameMappingDictionary(Type uiObjectType)
        {
            if (!_propertyNameMap.ContainsKey(uiObjectType))
            {
                Dictionary<string, UIPropertyMappingSummary[]> mapping = new Dictionary<string, UIPropertyMappingSummary[]>();
                var properties = uiObjectType.GetProperties();

                // Initialise a default business entity type to which properties will be assigned if they they are not specifically
                // tagged as belonging to another business entity
                var uiObjectTypesMappedWithType = UIModel.GetBusinessObjectTypeForUIModelType(uiObjectType);

                foreach (PropertyInfo item in properties)
                {
                    var attributes = item.GetCustomAttributes(typeof(BusinessEntityPropertyMappingAttribute), true);
                    var summaryList = new List<UIPropertyMappingSummary>();

                    // A tagged property uses only its attributes; the default same-name mapping
                    // applies only to untagged properties.
                    if (attributes.Length > 0)
                    {
                        var busMappingAttributes = attributes.OfType<BusinessEntityPropertyMappingAttribute>();

                        // Iterate the mappable attributes ignoring anything that doesn't expose a "BusinessEntityPropertyMappingAttribute".
                        // This supports multi-type mapping for the same view property.
                        //
                        foreach (var attribute in busMappingAttributes)
                        {
                            Type attributeObjectType = attribute.ObjectType;
                            // If we haven't provided another object type then the type will just default to the UI model type for which we're building the mapping.
                            if (attributeObjectType == null)
                            {
                                attributeObjectType = uiObjectTypesMappedWithType;
                            } 

                            // Mapping is only valid if the type of the mapped attribute supports the property. NB - some property mappings are
                            // local only and as such do not have a matching ObjectType defined
                            // mapped getter/setter have the do not validate flag set.
                            if (attributeObjectType == null || CheckTypeForProperty(attributeObjectType, attribute.PropertyName))
                            {
                                // Create a summary object from the mapped property - supports multiple mappings against the same UI property
                                UIPropertyMappingSummary pms = new UIPropertyMappingSummary(attribute.PropertyName, attributeObjectType,
                                    attribute.Key, attribute.InternalMapping);

                                summaryList.Add(pms);
                            }
                        }
                    }
                    //The default mapping should be created only it is not overridden.
                    else if (!mapping.ContainsKey(item.Name) && CheckTypeForProperty(uiObjectTypesMappedWithType, item.Name))
                    {
                        summaryList.Add(new UIPropertyMappingSummary(item.Name, uiObjectTypesMappedWithType, null, false));
                    }

                    // This ensures that we don't add a UI property that we haven't mapped. Previously the mapping type would default to
                    // the UI model type when it wasn't assigned. Simple mapping meant that a generated UI Property name  would match the property on a BO AND
                    // Other mapped "inherited"  types from the UI Model
                    if (summaryList.Count() > 0 && !mapping.ContainsKey(item.Name))
                        mapping.Add(item.Name, summaryList.ToArray());
                }

                // Same publish step as the secondary map: a concurrent build for the same type is
                // replaced by this one.
                if (!_propertyNameMap.ContainsKey(uiObjectType))
                    _propertyNameMap.TryAdd(uiObjectType, mapping);
                _propertyNameMap[uiObjectType] = mapping;
            }
        }
        #endregion

        /// <summary>
        /// Do a deep search about the implemented types of the type to find upon the properties of the type.
        /// </summary>
        /// <param name="typeToCheck">The type to check, can be null.</param>
        /// <param name="propertyName">The name of property that the typeToCheck expected to has.</param>
        /// <returns>True if <paramref name="typeToCheck"/> expected to has the property, otherwise false.</returns>
        private static bool CheckTypeForProperty(Type typeToCheck, string propertyName)
        {
            //Incase the type not exist (due to some mapping reason) or the property name is null/empty
            //then return a false value indicate there is nothing to check.
            if (typeToCheck == null || string.IsNullOrEmpty(propertyName)) return false;

            // Order matters only for speed; any type in the list that declares the property gives
            // true.
            var typeList = new List<Type>();

            typeList.Add(typeToCheck);

            //Incase of UI object has properties like:
            //    GetValueOrDefault= x => x.Core.CurrencyDisplayCode ?? x == null ? null : x.Core.CurrencyDisplayCode;
            //    SetValue        = (x, value) => x.Core.CurrencyDisplayCode = value == null ? null : value;
            //Then there is no corresponding real Uniform Object property for the UI model property
            //The mapping attemptive is on other properties which need to be mapped before such property, since the reflection to get interface not works
            //on GetValueOrDefault and SetValue anyway, so in case the typeToCheck is type of UI Object, then we find the base classes(UI Object's base classes)
            //and add them into list of type that needs to checking on the base class, instead the interfaces.
            if (typeof(IUIObject).IsAssignableFrom(typeToCheck))
            {
                // For a UI object, its base classes are searched as well, so properties declared
                // on a base UI class count as present.
                BuildImplementedClassList(typeToCheck.BaseType, typeList);
            }

            //Checking on the type interfaces
            BuildImplementedTypeList(typeToCheck, typeList);

            //For each of type that we're checking on, do checking finding the properties which is declared within because interface always declared else where.
            //if declared in either type, the result is true.
            foreach (var type in typeList)
            {
                // DeclaredOnly finds a property only on the type that declares it, which is why
                // every base class and inherited interface is listed first.
                if (type.GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly) != null)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Build a list of interface type recursively until reached the first layer.
        /// </summary>
        /// <param name="typeToCheck">The given type need to build list of up.</param>
        /// <param name="typeList">The container to hold the interface list.</param>
        private static void BuildImplementedTypeList(Type typeToCheck, IList<Type> typeList)
        {
            //Stop process if we reach null
            if (typeToCheck == null)
            {
                return;
            }

            foreach (var anInterface in typeToCheck.GetInterfaces())
            {
                if (!typeList.Contains(anInterface))
                {
                    typeList.Add(anInterface);
                }

                // Recursing into each interface picks up interfaces they inherit; Contains stops
                // duplicates but repeats the walk for shared bases.
                BuildImplementedTypeList(anInterface, typeList);
            }
        }

        /// <summary>
        /// Builds a list of Implemented classes for a give type recursively until reached void (the first layer).
        /// </summary>
        /// <param name="typeToCheck">The given type need to build list of up.</param>
        /// <param name="typeList">The container to hold the name list.</param>
        private static void BuildImplementedClassList(Type typeToCheck, IList<Type> typeList)
        {
            //Stop process if we reach null
            if (typeToCheck == null)
            {
                return;
            }

            if (!typeList.Contains(typeToCheck))
            {
                typeList.Add(typeToCheck);
            }

            if (typeToCheck.BaseType != null)
            {
                BuildImplementedClassList(typeToCheck.BaseType, typeList);
            }
        }
    }
}
