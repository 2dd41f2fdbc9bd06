namespace VALNEVIK.Huxley.UI.Framework.ModelProperties
{
    /// <summary>
    /// Stores other less significant properties in a Key/Value pair format.
    /// </summary>
    /// <typeparam name="TKey">Key type</typeparam>
    /// <typeparam name="TValue">Value type</typeparam>
    public interface IStateBag<in TKey, TValue>
    {

        /// <summary>
        /// Clears all properties
        /// </summary>
        void Clear();

        /// <summary>
        /// Indexer to get/set property values
        /// </summary>
        /// <param name="name">Property name</param>
        /// <returns>Value of property</returns>
        TValue this[TKey name] { get; set; }
    }
}
