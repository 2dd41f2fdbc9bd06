using System;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// An IDisposable concrete class for encapsulating the pattern of show/loading/hide wait animation wrapped 
    /// within a custom operation
    /// </summary>
    public class WaitAnimation : IWaitAnimation
    {
        private readonly IViewForm _form;
        private readonly bool _disableForm;
        private bool _disposed;

        /// <summary>
        /// The animation is shown during construction, so the object should be created only just
        /// before the long operation starts.
        /// </summary>
        public WaitAnimation(IViewForm form, bool disableForm, bool useFadeIn, bool useFadeOut, string description = "")
        {
            if (form == null)
            {
                throw new ArgumentNullException(nameof(form));
            }

            this._form = form;
            this._disableForm = disableForm;

            this.ShowWaitAnimation(useFadeIn, useFadeOut, description);
        }

        protected void ShowWaitAnimation(bool useFadeIn, bool useFadeOut, string description = "")
        {
            // The animation is shown before input is disabled.
            this._form.ShowWaitAnimation(useFadeIn, useFadeOut, description);
            if (this._disableForm)
            {
                this._form.DisableUserInput();
            }
        }

        /// <summary>
        /// Input is enabled again before the animation is hidden, the reverse of the order used
        /// when showing it.
        /// </summary>
        protected void HideWaitAnimation()
        {
            if (this._disableForm)
            {
                this._form.EnableUserInput();
            }
            this._form.HideWaitAnimation(false);
        }

        #region Implementation of IDisposable

        /// <summary>
        /// Public implementation of Dispose pattern callable by consumers.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Protected implementation of Dispose pattern.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // The _disposed flag makes a second Dispose call do nothing, so the animation is
            // hidden once.
            if (!this._disposed)
            {
                if (disposing)
                {
                    // This runs only on an explicit Dispose. The finalizer path never touches the
                    // form.
                    this.HideWaitAnimation();
                }

                // Release unmanaged resources. If disposing is false,
                // only the following code is executed.

                // Note that this is not thread safe.
                // Another thread could start disposing the object
                // after the managed resources are disposed,
                // but before the disposed flag is set to true.
                // If thread safety is necessary, it must be
                // implemented by the client.

                this._disposed = true;
            }
        }

        /// <summary>
        /// The finalizer runs only if Dispose was never called. It does not hide the animation.
        /// </summary>
        ~WaitAnimation()
        {
            this.Dispose(false);
        }
        #endregion
    }
}
