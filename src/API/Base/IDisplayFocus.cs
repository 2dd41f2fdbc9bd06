namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Implemented by screens that can move focus into themselves.
    /// </summary>
    public interface IDisplayFocus
    {

        /// <summary>
        /// Tell the control to set the UI to have focus in the control
        /// </summary>
        void SetFocus();

    }
}
