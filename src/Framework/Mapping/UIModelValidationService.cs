using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Utilities;

namespace VALNEVIK.Huxley.UI.Framework.Mapping
{
    /// <summary>
    /// Maintains a dictionary mapping interface types in the presentation layer that define the interface that a UI model must support
    /// to the service types that provide the validation rules for the underlying data of the specified interface.
    /// </summary>
    /// <remarks>
    /// At present this mapping is static, with no infrastructure to populate it dynamically when the framework is set up.
    /// This means that applications using the framework will need to include code to initialise this map as required.
    /// </remarks>
    public static class UIModelValidationService
    {
        /// <summary>
        /// UI model type to the service type that supplies its validation rules. A plain
        /// Dictionary: mappings must be complete before PreCacheBusinessRules enumerates it in
        /// parallel.
        /// </summary>
        private static readonly Dictionary<Type, Type> _uiModelServiceMapping = new Dictionary<Type, Type>();

        /// <summary>
        /// Adds a mapping from the presentation data layer type that is being exposed via this component to the service layer type responsible for creating and persisting its data.
        /// </summary>
        /// <param name="uiType">The UI Model type.</param>
        /// <param name="wrappedType">The service type responsible for the data supporting the UI Model type.</param>
        /// <remarks>The <paramref name="wrappedType"/> can be null, in which case no business rules are cached for the UI model.</remarks>
        public static void AddMapping(Type uiType, Type wrappedType)
        {
            // Adding the same UI model twice throws, as Dictionary.Add does.
            _uiModelServiceMapping.Add(uiType, wrappedType);
        }

        #region  Business Entity Validation Mapping

        private static void ProcessRules(Type uiType, Type serviceType, IUIContext context)
        {
            if (context == null || uiType == null || serviceType == null)
                return;

            // The service is created for each model; one that does not implement IValidator is
            // skipped without caching anything.
            var validator = context.CreateService(serviceType, false) as IValidator;

            if (validator != null)
            {
                var boType = UIModel.GetBusinessObjectTypeForUIModelType(uiType);
                if (boType != null)
                {
                    IEnumerable<IUIBusinessRuleDescriptor> uiRules;

                    // Try to create an instance of the UIModel type with the supplied context and validator
                    // IF we create an instance then we can use the abstract method GetObjectRules for uimodel lists rather than for validation
                    if (!uiType.IsAbstract && uiType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                        && Activator.CreateInstance(uiType, true) is IUIObject result)
                    {
                        result.SetContext(context);
                        result.SetValidator(validator);
                        uiRules = result.GetObjectRules();
                    }
                    else
                    {
                        // Obsolete but here for backward compatibility
                        // Fallback , we can't instantiate so use the get rules of type request
                        var busRules = validator.GetValidationRules(boType);
                        uiRules = UIRuleConversion.ConvertBusRulesToUIRules(uiType, busRules);
                    }
                    // Cache the set.
                    context.SetObjectRules(uiType, uiRules);
                }
            }
        }

        /// <summary>
        /// Populates the runtime cache with business rules mapped to every UI model to avoid generating the rule set on
        /// first use.
        /// </summary>
        /// <param name="context">The UI Context object that will be used to wire up the business object for validation.</param>
        /// <param name="cancellationToken">The cancellation token used to stop population of the cache.</param>
        /// <remarks>The list of rules is expensive to calculate the first time the type is requested, so this method
        /// primes the cache in parallel. Stopping it is not critical, so we provide a mechanism to
        /// do so if needed.</remarks>
        public static void PreCacheBusinessRules(IUIContext context, CancellationToken cancellationToken)
        {
            // Returns early without starting worker threads if startup was already cancelled.
            if (cancellationToken.IsCancellationRequested)
                return;

            var parallelOptions = new ParallelOptions
            {
                CancellationToken = cancellationToken,

                // Based on some measurements in a high resouce usage scenario, creating this cache takes about
                // 1/3 of the logon to startup time of the application. If we use less CPU to warm this cache up
                // we effectively lengthen the logon time - so we should be carefull not to overwhelm the operating
                // resources when executing this caching stratergy.
                MaxDegreeOfParallelism = Environment.ProcessorCount > 1 ? Environment.ProcessorCount-1 : Environment.ProcessorCount
            };

            try
            {
                Parallel.ForEach(_uiModelServiceMapping, parallelOptions, modelServiceMap =>
                {
                    // Stops a worker from starting more models once cancelled; a model already in
                    // ProcessRules still runs to completion.
                    if (cancellationToken.IsCancellationRequested)
                        return;

                    ProcessRules(modelServiceMap.Key, modelServiceMap.Value, context);
                });
            }
            catch (OperationCanceledException)
            {
                // Ignore as we've "canceled" the population of the cache.
            }
        }

        #endregion
    }
}
