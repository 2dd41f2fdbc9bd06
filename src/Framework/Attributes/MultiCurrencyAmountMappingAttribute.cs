/*
 * Property attribute that stores a property name and an optional type. Both are fixed at
 * construction and exposed read-only.
 */
using System;

namespace VALNEVIK.Huxley.UI.Framework.Attributes
{
    /// <summary>
    /// Maps the multi currency property name to the corresponding home currency property name
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class MultiCurrencyAmountMappingAttribute : Attribute
    {
        /// <summary>
        /// Stays null when the single-argument constructor is used.
        /// </summary>
        private Type _objectType;

        /// <summary>
        /// The constructor always overwrites this initial value, so PropertyName is exactly what
        /// was passed, null included.
        /// </summary>
        private readonly string _propertyName = String.Empty;

        public MultiCurrencyAmountMappingAttribute(string propertyName)
        {
            _propertyName = propertyName;
        }

        public MultiCurrencyAmountMappingAttribute(Type objectType, string propertyName):this(propertyName)
        {
            _objectType = objectType;
        }

        public string PropertyName
        {
            get { return _propertyName; }
        }

        public Type ObjectType
        {
            get { return _objectType; }
        }
    }
}
