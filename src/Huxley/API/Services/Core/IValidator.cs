/*
 * Declares a validator that lists the business rules defined for a type, and a service that reads
 * and stores a user's preferences by user id.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.API.Services.Core
{
    public interface IValidator
    {
        IEnumerable<IBusinessRuleDescriptor> GetValidationRules(Type type);
    }

    public interface IUserPreferencesService
    {
        IUserPreferences GetPreferences(int userId);
        void SetPreferences(IUserPreferences preferences);
    }
}
