using System;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Utilities
{
    public static class CrossThreadHelper
    {
        /// <summary>
        /// Runs code on the control's UI thread once its handle exists. Before that, an MDI child
        /// defers to its MDI parent. Otherwise the code runs directly on the calling thread.
        /// </summary>
        public static void InvokeSafe(this Control control, Action code)
        {
            if (control == null) throw new ArgumentNullException("control");
            if (code == null) throw new ArgumentNullException("code");

            // if control has been created and is on another thread
            if (control.IsHandleCreated)
            {
                if (control.InvokeRequired)
                    control.Invoke(code);
                else
                    code.Invoke();
                return;
            }

            
            // Can't directly use control properties from a background thread, because they call Invoke() on the Parent control 
            // However the application may use an MDI control as the Parent before the controls have Created their handles 
            //  so we step back to see if its a MDI issue.

            var form = control.FindForm();
            if (form != null)
            {
                // is this form the child of a MDIcontainer?
                if (form.MdiParent != null && form.MdiParent != control)
                {
                    //recurse up the TopLevelControl chain until we reach an MDIcontainer 
                    //as we still may not have created its handle
                    form.MdiParent.InvokeSafe(code);
                    return;
                }
            }

            code.Invoke();
        }


        public static void InvokeSafe<TControl>(this TControl control, Action<TControl> code) where TControl : Control
        {
            // Without a handle there is no thread to marshal to, so the code runs on the caller's
            // thread. A null control fails here with NullReferenceException rather than
            // ArgumentNullException.
            if (!control.IsHandleCreated || !control.InvokeRequired)
            {
                code.Invoke(control);
            }
            else
            {
                control.Invoke(code, control);
            }
        }

        public static TResult InvokeSafe<TControl, TResult>(this TControl control, Func<TControl, TResult> code) where TControl : Control
        {
            if (!control.IsHandleCreated || !control.InvokeRequired)
            {
                return code.Invoke(control);
            }

            // Control.Invoke returns object, so the delegate's result is cast back.
            return (TResult)control.Invoke(code, control);
        }

    }
}
