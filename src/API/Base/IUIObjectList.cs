/*
 * A model list that raises property changes, accepts a validator and lists its object business
 * rule descriptors.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface IUIObjectList : IUIModelList, IUIPropertyChanged
    {
        void SetValidator(IValidator validator);

        IEnumerable<IUIBusinessRuleDescriptor> GetObjectRules();
    }
}
