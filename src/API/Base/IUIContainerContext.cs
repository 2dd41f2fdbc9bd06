/*
 * A UI context that owns a container object: it can reset the container, read or set its reset
 * status, and return the typed container.
 */
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.UI.API.Enums;

namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface IUIContainerContext : IUIContext
    {
        void ResetContainer();
        ContextResetStatus ResetContainerStatus { get; set; }
    }

    /// <summary>
    /// Because the type parameter is covariant, a context over a derived container type can be used
    /// where one over its base container type is expected.
    /// </summary>
    public interface IUIContainerContext<out TContainerType> : IUIContainerContext
        where TContainerType : class, IObjectContainer
    {
        TContainerType GetContainerObject();
    }
}
