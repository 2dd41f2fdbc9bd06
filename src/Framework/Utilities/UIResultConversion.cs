using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.Mapping;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
	/// <summary>
	/// Converts UI rules to UI results and vice-versa
	/// </summary>
	public static class UIResultConversion
	{
		/// <summary>
		/// Converts UI Results to UI results for a particular UIModel type
		/// </summary>
		/// <param name="validationObject">The object to convert the rules to</param>
		/// <param name="uiResults"></param>
		/// <returns></returns>
		public static IEnumerable<IUIValidationResult> ConvertUIResultsByType(IUIValidatable validationObject, IEnumerable<IUIValidationResult> uiResults)
		{
			// Mappings are looked up by the runtime type of the validated object, not by a
			// declared type.
			var type = validationObject.GetType();

			var allMappings = UIModelProperty.GetUIPropertyMappings(type);

			if (allMappings != null)
			{
				// No UI items found
				if (allMappings.Count() == 0)
				{
					yield break;
				}

				// find the wrapped type here, and attach additional identity information about wrapped type
				var wrappedType = UIModel.GetBusinessObjectTypeForUIModelType(type);

				// Determine if this is a UIModelList<,>; if so - then use the first generic parameter rather that IUIModelList
				if (wrappedType != null && wrappedType.IsClass)
				{
					// Finds the last implemented generic interface named IUIModelList`2, so the
					// list's first generic argument becomes the type results are compared against.
					var uiModelListInterface = wrappedType.GetInterfaces().Where(x => x.IsGenericType && x.IsInterface).LastOrDefault(x => x.GetGenericTypeDefinition().Name == "IUIModelList`2");

					// A class that does not implement that interface is kept as the wrapped type.
					wrappedType = uiModelListInterface == null ? wrappedType : uiModelListInterface.GetGenericArguments().FirstOrDefault();
				}

				// The method is a lazy iterator, so nothing is looked up until the caller
				// enumerates it.
				foreach (var result in uiResults)
				{
					// if we don't know what error this is on, then don't bother with either the error display, or the field highlight
					if (result.UIObject != null && !string.IsNullOrEmpty(result.PropertyName))
					{
						int? objectIdentity = null;
						// if it implements identity info, then use it
						var identityObj = result.UIObject as IUIObject;
						if (identityObj != null)
						{
							objectIdentity = identityObj.GetIdentity();
						}

						// Foreach we loop through all of our mapping information
						foreach (var entry in allMappings)
						{
							foreach (var mapping in entry.Value)
							{
								// if there's no wrapped identity, then just compare the type
								// if there is a wrapped identity, then compare the wrapped identity. We should be calling with the wrapped classes all the time
							    // As part of the new UI - a slight change can enable a derived business object to be used against a non-derived mapped object type
							    // To continue allowing validation to work, a third check is required for validation to work
							    if (result.UIObject.GetType() != wrappedType 
                                    && result.UIObject.GetType() != mapping.MappedType
                                    && mapping.MappedType?.IsAssignableFrom(result.UIObject.GetType()) != true)
                                    {
                                        continue;
                                    }

							    // Check to see if the property exists - if so - add an entry
							    if (result.PropertyName.Equals(mapping.PropertyName))
							    {
							        // Check the id's to ensure that there is a match - only further check if there's some value for the id
							        if (mapping.MappedKey != null)
							        {
							            // the identity of the object being set for the control and it's binding object is different - move on
							            if (objectIdentity == null || !mapping.MappedKey.Equals(objectIdentity))
							            {
							                continue;
							            }
							        }
							        // Add the UIResult
							        yield return new UIValidationResult(validationObject, entry.Key, result);
							    }
							}
						}
					}
				}
			}
		}
	}
}
