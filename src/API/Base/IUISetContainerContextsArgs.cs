/*
 * Event data giving the container being set and a mutable list of validation results.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface IUISetContainerContextsArgs
    {
        IObjectContainer Container { get; }

        List<IUIValidationResult> ValidationResults { get; }
    }
}
