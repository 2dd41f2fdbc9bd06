using System;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// The Property that is marked here which is intended to be used to update the 
    /// Validation State within this module when the mapped property is changed
    /// typically when this is invoked, the property with the secondary validation
    /// attribute is set.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SecondaryValidationPropertyMappingAttribute : Attribute
    {

        /// <summary>
        /// Defaults to empty, but the constructor can set it to null.
        /// </summary>
        private string _propertyName = String.Empty;

        /// <summary>
        /// Only one is allowed per property, because AllowMultiple is not set.
        /// </summary>
        public SecondaryValidationPropertyMappingAttribute(string propertyName)
        {
            this._propertyName = propertyName;
        }

        public string PropertyName
        {
            get
            {
                return this._propertyName;
            }
        }
    }


}
