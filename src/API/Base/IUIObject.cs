/*
 * Contracts for UI model objects and their validation. IUIObject receives its context and
 * validator from outside, exposes its business rules, and may report an identity.
 * IUIValidationResult ties a severity and codes to an object, a property and the screen in error.
 * IFactory creates instances by type. Several of the interfaces declare no members and serve only
 * as markers.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.UI.API.Enums;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A UI model object that can be validated against business rules.
    /// </summary>
    public interface IUIObject : IUIValidatable
    {
        void SetContext(IUIContext context);
        void SetValidator(IValidator validator);
        IEnumerable<IUIBusinessRuleDescriptor> GetObjectRules();
        /// <summary>
        /// Nullable, so an object without an identity can return null.
        /// </summary>
        int? GetIdentity();
    }

    public interface IUIValidatable
    {
    }

    public interface IUIContextInjector
    {
        void SetContext(IUIContext context);
    }

    public interface IUIValidatableOnThread
    {
        void ClearValidationCache();
    }

    public interface IUIValidationResult
    {
        Severity Severity { get; }
        IUIValidatable UIObject { get; }
        string PropertyName { get; }
        ValidationCodes SecondaryCode { get; }
        UIValidationCode PrimaryCode { get; }
        /// <summary>
        /// Values that go with the result's codes, held as an object array.
        /// </summary>
        object[] Parameters { get; }
        UIViewType ScreenInError { get; }
    }

    public interface IUIBusinessRuleDescriptor
    {
        string RuleName { get; }
        string RuleTag { get; }
        IEnumerable<RuleParameter> Parameters { get; }
        Type ObjectType { get; }
        string PropertyName { get; }
        bool IsNewValidationRule { get; }
    }

    public interface IController
    {
        IUIContext Context { get; }
    }

    public interface IFactory
    {
        /// <summary>
        /// Constructor arguments are passed as a params array, either with a Type value or as a
        /// type argument.
        /// </summary>
        object CreateInstance(Type type, params object[] args);
        T CreateInstance<T>(params object[] args);
    }

    public interface IUIPropertyChanged
    {
    }

    public interface IUIEntity
    {
    }

    public interface IControllerRootEntity
    {
    }

    public interface IViewObjects
    {
    }

    public interface IViewContainer
    {
    }
}
