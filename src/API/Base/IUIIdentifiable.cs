namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Interface defining the basic requirements of an identifiable UI thing
    /// </summary>
    public interface IUIIdentifiable
    {
        /// <summary>
        /// Read-only identifier; implementers expose no setter through this interface.
        /// </summary>
        int Id { get; }
    }
}
