namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    /// <summary>
    /// Progress reported through <see cref="PercentCompletedEventHandler"/>: Completed runs from 0 to
    /// 100, TaskName (when not null) replaces the text shown under the bar.
    /// </summary>
    public class PercentCompletedEventHandlerArgs : System.EventArgs
    {
        public decimal Completed { get; set; }

        public string TaskName { get; set; }
    }
}
