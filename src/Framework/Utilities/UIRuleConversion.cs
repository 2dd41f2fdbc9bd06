using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.Mapping;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
	/// <summary>
	/// Converts UI rules to UI results and vice-versa
	/// </summary>
	public static class UIRuleConversion
	{
		/// <summary>
		/// Converts the fix (if exists) into a UI Business rule
		/// </summary>
		/// <param name="uiObjectType"></param>
		/// <param name="iRules"></param>
		/// <returns></returns>
		public static IEnumerable<IUIBusinessRuleDescriptor> ConvertBusRulesToUIRules(Type uiObjectType,
		                                                                              IEnumerable<IBusinessRuleDescriptor>
		                                                                              	iRules)
		{
			IList<IUIBusinessRuleDescriptor> uiRules = new List<IUIBusinessRuleDescriptor>();

			if (iRules != null)
			{
				foreach (var rule in iRules)
				{
					// Only UI model types equal to uiObjectType are used, so rules for other views
					// of the same business object are dropped.
					var uiTypes = UIModel.GetUIModelTypeForBusinessObjectType(rule.ObjectType);

					if (uiTypes != null)
					{
                        var uiType = uiTypes.Where(x => x == uiObjectType).FirstOrDefault();
                        if (uiType != null)
                        {
                            // This code caters for bindings to wrapped objects for model fix purposes
                            foreach (var propName in UIModelProperty.GetUIModelPropertyNames(uiType, rule.ObjectType, rule.PropertyName, null))
                            {
                                // handle cases where we couldn't find the field - then it's got no mapping name
                                if (!string.IsNullOrEmpty(propName))
                                {
                                    uiRules.Add(new UIBusinessRuleDescriptor(uiType, propName, rule));
                                }
                            }

                        }
					}
				}
			}

			// Never returns null; empty or null input gives an empty list.
			return uiRules;
		}

        /// <summary>
        /// Converts UI Rules from old types to new types
        /// </summary>
        /// <param name="oldUIType"></param>
        /// <param name="newUIType"></param>
        /// <param name="rules"></param>
        /// <param name="propertyToConvert"></param>
        /// <returns></returns>
        public static IEnumerable<IUIBusinessRuleDescriptor> ConvertUIRulesToNewType(Type oldUIType, Type newUIType, IEnumerable<IUIBusinessRuleDescriptor> rules, string propertyToConvert)
        {
            // Unlike ConvertBusRulesToUIRules, this does not filter out empty property names.
            IList<IUIBusinessRuleDescriptor> uiRules = new List<IUIBusinessRuleDescriptor>();
            // null rules or no rules to convert
            if (null == rules || rules.Count() == 0)
            {
                return uiRules;
            }

            // Get the rules for the old type
            var typeRules = from x in rules
                            where x.ObjectType == oldUIType && x.PropertyName.Equals(propertyToConvert)
                            select x;
            if (typeRules.Count() > 0)
            {
                foreach (var rule in typeRules)
                {
                    // This code caters for bindings to wrapped objects for model fix purposes
                    foreach (var propName in UIModelProperty.GetUIModelPropertyNames(newUIType, rule.ObjectType, rule.PropertyName, null))
                    {
                        uiRules.Add(new UIBusinessRuleDescriptor(newUIType, propName, rule));
                    }
                }
            }
            return uiRules;
        }

		/// <summary>
		/// Converts UI Rules to new UI type
		/// </summary>
		/// <param name="uiObjectType">type of the object being validated</param>
		/// <param name="uiRules">The rules to convert - Must at least implement IUIBusinessRule</param>
		/// <returns></returns>
		public static IEnumerable<IUIBusinessRuleDescriptor> ConvertUIRulesByType(Type uiObjectType, IEnumerable<IUIBusinessRuleDescriptor> uiRules)
		{
			var mappingMatches = UIModelProperty.GetUIPropertyMappings(uiObjectType);

			// the UIObject doesn't have mappings. No more rules to add
			if (mappingMatches == null || mappingMatches.Count() <= 0)
			{
				return null;
			}

            // find the wrapped type here, and attach additional identity information about wrapped type
	        var wrappedType = UIModel.GetBusinessObjectTypeForUIModelType(uiObjectType);

            // Determine if this is a UIModelList<,>; if so - then use the first generic parameter rather that IUIModelList
            if (wrappedType != null && wrappedType.IsClass)
            {
                var uiModelListInterface = wrappedType.GetInterfaces().Where(x => x.IsGenericType && x.IsInterface).LastOrDefault(x => x.GetGenericTypeDefinition().Name == "IUIModelList`2");

                if (uiModelListInterface != null)
                {
                    var genericArgs = uiModelListInterface.GetGenericArguments();
                    if (genericArgs.Count() > 0)
                    {
                        wrappedType = genericArgs.ElementAt(0);
                    }
                }
            }
			var uiRuleConverted = new List<IUIBusinessRuleDescriptor>();
			foreach (var rule in uiRules)
			{
				// discard any rules that don't match anything we've got (including cross object rules)
				if (string.IsNullOrEmpty(rule.PropertyName) || rule.ObjectType != wrappedType)
				{
					continue;
				}
				// Foreach we loop through all of our mapping information
				foreach (var entry in mappingMatches)
				{
					foreach (var mapping in entry.Value)
					{
						// Check to see if the property exists - if so - add an entry
						if (rule.PropertyName.Equals(mapping.PropertyName))
						{
							// now add a new rule descriptor to the dictionary
							uiRuleConverted.Add(new UIBusinessRuleDescriptor(uiObjectType, entry.Key, rule));
						}
					}
				}
			}
			return uiRuleConverted;
		}
	}
}
