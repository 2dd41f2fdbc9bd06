/*
 * Process context that can also fetch a container by integer id or create a new one.
 * TContainerType is covariant and must be a class implementing IObjectContainer.
 */
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface IUIContainerBusinessContext<out TContainerType>: IUIContainerProcessContext<TContainerType> where TContainerType : class, IObjectContainer
    {
        TContainerType GetContainerObject(int id);
        TContainerType GetNewContainerObject();
    }
}
