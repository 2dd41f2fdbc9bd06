/*
 * A bindable list of UI models that is given a context and has a cleanup step; the generic form,
 * typed by UI entity and business object, can reload from source items or reset.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface IUIModelList : IBindingList
    {
        void SetContext(IUIContext context);

        /// <summary>
        ///     Invokes the listChanged Event
        /// </summary>
        void InvokeListChanged();

        void Cleanup();
    }

    public interface IUIModelList<UIEnt, IBusObj>
        : IUIModelList
        where UIEnt : class, IUIObject
        where IBusObj : class
    {
        void ReloadItems(IEnumerable<IBusObj> source);
        void ResetList();
    }
}
