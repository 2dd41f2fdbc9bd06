using System;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A controller that loads and holds a list of data.
    /// </summary>
    public interface IControllerObjects: IController
    {
        IUIModelList GetDataList();

        bool IsDataListLoaded { get; }

        void InvokeInjectDataList(IUIModelList dataList);

        /// <summary>
        /// Raised when the data list has finished loading.
        /// </summary>
        event EventHandler OnDataListLoadCompleted;

        /// <summary>
        /// Start a Background worker to load data
        /// </summary>
        /// <remarks>Not true for all controllers</remarks>
        bool LoadDataOnBackgroundWorker { get; }

        void InvokeBackgroundResetData();
    }
}
