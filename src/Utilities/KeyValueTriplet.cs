namespace VALNEVIK.Huxley.UI.Utilities
{
    using System.Text;

    /// <summary>
    /// KeyValueTriplet is a data type used for data binding in a combo box control
    /// containing [Key] [numeric value for sorting] [display string] data.
    /// numeric value is type int. When defining data for a combo drop down, you must:
    /// 1. First initialise - SomeClass.Items.AddRange( new object[] { KeyValueTriplet, ... });
    /// 2. Set DataMember to "Value" (display string)
    /// 3. Set DisplayMember to "Value" (display string)
    /// 4. Set ValueMember to "NumericKey"
    /// </summary>
    public struct KeyValueTriplet<TKey, TNumericKey, TValue>
    {
        private TKey key;
        private TValue value;
        private TNumericKey numericKey;

        /// <summary>
        /// Gets the key value. The key value is normally a string, but can
        /// technically be anything. This value is used to identify a selected
        /// entry in the grid for instance.
        /// </summary>
        public TKey Key { get { return key; } }

        /// <summary>
        /// Gets the numericKey value. The key value is normally a numeric key
        /// that has been localised for sorting and is not displayed but used for identification
        /// within the host control.
        /// </summary>
        public TNumericKey NumericKey { get { return numericKey; } }

        /// <summary>
        /// Gets the value. The value is normally the string value displayed
        /// on an associated GUI control.
        /// </summary>
        public TValue Value { get { return value; } }

        /// <summary>
        /// Initializes a new instance of the key value triplet type.
        /// </summary>
        /// <param name="key">The key value.</param>
        /// <param name="numericKey">The numeric key value.</param>
        /// <param name="value">The data end user display string value.</param>
        public KeyValueTriplet(TKey key, TNumericKey numericKey, TValue value)
        {
            // Fields are set in a different order from the parameter list; the assignments are by
            // name, so the order is harmless.
            this.key = key;
            this.value = value;
            this.numericKey = numericKey;
        }

        /// <summary>
        /// Creates and returns an unambiguous human-readable string built from select members of this instance.
        /// </summary>
        /// <returns>An unambiguous human-readable string built from select members of this instance.</returns>
        public override string ToString()
        {
            // Null members leave an empty slot, e.g. [Job, 3, ] when Value is null.
            var sb = new StringBuilder();
            sb.Append('[');
            if (Key != null) sb.Append(Key.ToString());
            sb.Append(", ");
            if (NumericKey != null) sb.Append(NumericKey.ToString());
            sb.Append(", ");
            if (Value != null) sb.Append(Value.ToString());
            sb.Append(']');
            return sb.ToString();
        }
    }
}
