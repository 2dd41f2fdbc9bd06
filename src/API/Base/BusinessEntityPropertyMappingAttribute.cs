/*
 * Attribute that can be put on a property several times (AllowMultiple) to record a property name,
 * an optional object type, an optional integer key and an internal-mapping flag. The values are
 * fixed by whichever constructor is used and are read back through get-only properties.
 */
using System;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// The Property that is marked here which is intended to be used to obtain the 
    /// underlying DataRecord from the Entity Service is the FirstUsedPropertyName.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class BusinessEntityPropertyMappingAttribute : Attribute
    {

        /// <summary>
        /// Every constructor chains down to the one-name constructor, so this initial empty string
        /// is always replaced by the name passed in.
        /// </summary>
        private string _propertyName = String.Empty;
        private Type _objectType;
        /// <summary>
        /// Nullable, so "no key" stays distinct from key 0; it is set only by the constructors that
        /// take a key.
        /// </summary>
        private int? _key;
        private bool _internalMapping;

        public BusinessEntityPropertyMappingAttribute(string propertyName)
        {
            this._propertyName = propertyName;
        }

        public BusinessEntityPropertyMappingAttribute(Type objectType, string propertyName) : this(propertyName)
        {
            this._objectType = objectType;
        }

        /// <summary>
        /// Chains to the name-only constructor, not the type-and-name one, so it sets the type
        /// itself here.
        /// </summary>
        public BusinessEntityPropertyMappingAttribute(Type objectType, string propertyName, bool internalMapping) : this(propertyName)
        {
            this._objectType = objectType;
            this._internalMapping = internalMapping;
        }

        /// <summary>
        /// Chains through the type-and-name constructor, so the name and type are set before the
        /// key; InternalMapping stays false.
        /// </summary>
        public BusinessEntityPropertyMappingAttribute(Type objectType, string propertyName, int key) : this(objectType, propertyName)
        {
            this._key = key;
        }

        /// <summary>
        /// Builds on the key constructor and only adds the flag, so all four values are set.
        /// </summary>
        public BusinessEntityPropertyMappingAttribute(Type objectType, string propertyName, int key, bool internalMapping) : this(objectType, propertyName, key)
        {
            this._internalMapping = internalMapping;
        }

        public string PropertyName
        {
            get
            {
                return this._propertyName;
            }
        }

        public Type ObjectType
        {
            get
            {
                return this._objectType;
            }
        }

        public int? Key
        {
            get
            {
                return this._key;
            }
        }

        public bool InternalMapping
        {
            get
            {
                return this._internalMapping;
            }
        }

    }
}
