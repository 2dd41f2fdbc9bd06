/*
 * A savable thing that can list the objects it wraps, as untyped objects.
 */
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface IUISavable
    {
        IEnumerable<object> GetWrappedObjects();
    }
}
