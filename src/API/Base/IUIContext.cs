/*
 * Contracts the host program implements for the library: a context that bundles services, rule and
 * lookup caches, feature flags, user, licence, company and connection data, plus the application
 * and company-file objects that create these contexts. IUIApplication and IUICompanyFile both hand
 * out a new IUIContext for each screen type through GetNewContext. Only member shapes are declared
 * here; all behaviour lives in the implementing classes.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.Utilities.OAuth;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Per-screen or per-file context handed in by the program: services, rule and lookup caches,
    /// user, licence, configuration and feature flags.
    /// </summary>
    public interface IUIContext : IServiceCreator
    {
        /// <summary>
        /// The service type can be given as a Type value or as a type argument; newInstance is
        /// passed through unchanged to the implementation.
        /// </summary>
        object CreateService(Type serviceType, bool newInstance);
        T CreateService<T>(bool newInstance);
        /// <summary>
        /// Takes the rule list for one object type. Each descriptor carries the rule name, tag,
        /// parameters, target type and property.
        /// </summary>
        void SetObjectRules(Type objectType, IEnumerable<IUIBusinessRuleDescriptor> rules);
        void SetPresenter(IUIViewPresenter presenter);
        void SetLinkedView(UIViewType viewType);
        UIViewType LinkedView { get; }
        IUIProductProfile ProductProfile { get; }
        IUIUser CurrentUser { get; }
        ComplianceRegion ComplianceRegion { get; }
        bool IsReadOnly { get; }
        IUserPreferences UserPreferences { get; }
        Version Version { get; }
        IUICompanyFileLicence CompanyLicence { get; }
        IUICompanyFileLicence License { get; }
        IUICompanyRecord Company { get; }
        IUIConfig Config { get; }
        IUICloudContext CloudContext { get; }
        IUIConnection Connection { get; }
        /// <summary>
        /// Nullable, so an implementation can report that there is no port.
        /// </summary>
        int? CompanyFileServerLocatorPort { get; }
        void DisableFeature(Features feature);
        bool FeatureIsEnabled(Features feature);
        /// <summary>
        /// The setting is looked up by feature and setting name and returned as object, so callers
        /// must cast it.
        /// </summary>
        object GetFeatureSetting(Features feature, string settingName);
        /// <summary>
        /// The lookup takes an int id and returns its result through the out parameter together
        /// with a bool.
        /// </summary>
        bool TryGetLookupObject<T>(int id, out T lookupObject);
        bool TryGetLookupObjectWithRefresh<T>(int id, out T lookupObject);
        /// <summary>
        /// A params array, so callers can pass several set types, one, or none.
        /// </summary>
        void RefreshCache(params SetType[] setTypes);
        void ClearCache(SetType setType);
        void ResetCachedObjects(SetType setType);
        void SetOAuthResult(OAuthResource resource, ITokenInfo result);
    }

    /// <summary>Program settings read by the library.</summary>
    public interface IUIConfig
    {
        string LiveSuperBrowserUrl { get; }
        bool IsTelemetryEnabled { get; }
    }

    /// <summary>State of the signed-in cloud session.</summary>
    public interface IUICloudContext
    {
        string HuxleyVersion { get; }
        /// <summary>
        /// This is the only settable member of IUICloudContext.
        /// </summary>
        string LoggedInMyUsername { get; set; }
        /// <summary>
        /// Both ids are nullable Guids, so callers must handle a missing value.
        /// </summary>
        Guid? MyUserId { get; }
        Guid? CompanyFileId { get; }
    }

    /// <summary>The company file server connection.</summary>
    public interface IUIConnection
    {
        string Server { get; }
    }

    public interface IUICompanyFileLicence
    {
        Guid DataFileGuid { get; }
        string SerialNumber { get; }
    }

    public interface IUICompanyRecord
    {
        string CompanyName { get; }
        string PhoneNumber { get; }
        string Email { get; }
    }

    public interface IUIUser
    {
        int Id { get; }
        string UserName { get; }
        IEnumerable<IUIUserRole> Roles { get; }
    }

    public interface IUIProductProfile
    {
        IProductProfile BusinessObject { get; }
        ProductCode ProductCode { get; }
        ComplianceRegion ComplianceRegion { get; }
    }

    public interface IUIApplication
    {
        IUIContext GetNewContext(UIViewType viewType);
        string VersionDescription { get; }
        T CreateCollabService<T>();
        /// <summary>
        /// The sign-in flag is settable, unlike the other members of IUIApplication.
        /// </summary>
        bool LoggedIntoCloud { get; set; }
        IUICloudContext CloudContext { get; }
        IUIConfig Config { get; }
        Version Version { get; }
    }

    public interface IUICompanyFile
    {
        Guid Id { get; }
        IUIUser CurrentUser { get; }
        /// <summary>
        /// Same signature as IUIApplication.GetNewContext, so a context can come from either the
        /// application or a company file.
        /// </summary>
        IUIContext GetNewContext(UIViewType viewType);
        void RefreshLicence();
        void Cleanup();
    }
}
