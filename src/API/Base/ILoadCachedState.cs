/*
 * Loads cached state and accepts a custom callback taking a sender and EventArgs.
 */
using System;

namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface ILoadCachedState
    {
        void LoadCachedState();
        void SetCustomCacheStateCallback(Action<object, EventArgs> callback);
    }
}
