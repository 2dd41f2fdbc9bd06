using System;

namespace VALNEVIK.Huxley.UI.Framework.ModelProperties
{
    // using this attribute to define a one way relationsip, a dependant property is declared on the dependee
    // Example a business name field that no longer represents the full name need to recalculate the fullname when changed
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class NotifyChangeForAttribute : Attribute
    {
        /// <summary>
        /// Names of properties on the same type that must be raised when this one changes.
        /// </summary>
        public string[] NotifyChangeFor { get; private set; }

        public NotifyChangeForAttribute(params string[] notifyChangeFor)
        {
            NotifyChangeFor = notifyChangeFor;
        }
    }
}
