namespace VALNEVIK.Huxley.UI.Framework.Enums
{
    // Used by Property which aims to replace CayennePanel.PanelType
    public enum PanelClass
    {
        /// <summary>
        /// Panel kind; None is 0.
        /// </summary>
        None = 0,
        GridGroup = 1,
        Custom = 2
    }
}
