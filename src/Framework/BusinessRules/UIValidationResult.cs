using System;
using System.Linq;
using System.Reflection;
using MT = VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.UI.API.Enums;

namespace VALNEVIK.Huxley.UI.Framework.BusinessRules
{
    public class UIValidationResult : MT.IUIValidationResult, IDisposable
    {
        #region Disposable
        private bool _disposed;
        #endregion
        #region Constructors
        /// <summary>
        /// Core results become a PropertyValueError with the core code kept as the secondary code.
        /// </summary>
        public UIValidationResult(MT.IUIValidatable uiObject, string uiPropertyName, IValidationResult result)
            : this(uiObject, uiPropertyName, result.Severity, UIValidationCode.PropertyValueError, result.Parameters, MT.UIViewType.Default)
        {
            this.SecondaryCode = result.Code;
        }

        public UIValidationResult(MT.IUIValidatable uiObject, string uiPropertyName)
        {
            Severity = Severity.Information;
            PropertyName = uiPropertyName;
            UIObject = uiObject;
            PrimaryCode = 0;
            SecondaryCode = 0;
            Parameters = new object[0];
            ScreenInError = MT.UIViewType.Default;
        }

        public UIValidationResult(MT.IUIValidatable uiObject, string uiPropertyName, MT.IUIValidationResult result)
        {
            // The incoming parameters already start with the property key added by
            // ProduceUIValidationResult, so the first one is dropped before a new key is built.
            object[] param = (result.Parameters.Any()) ? result.Parameters.Skip(1).ToArray() : result.Parameters;
            this.ProduceUIValidationResult(uiObject, uiPropertyName, result.Severity, result.PrimaryCode, 0, param, result.ScreenInError);
            this.SecondaryCode = result.SecondaryCode;
            // Any secondary code other than Success forces the primary code to PropertyValueError,
            // overriding the copied primary code.
            if(this.SecondaryCode != ValidationCodes.Success) this.PrimaryCode = UIValidationCode.PropertyValueError;
        }

        public UIValidationResult(MT.IUIValidatable uiObject, string uiPropertyName, Severity severity, UIValidationCode primaryCode, object[] parameters, MT.UIViewType screenInError)
        {
            this.ProduceUIValidationResult(uiObject, uiPropertyName, severity, primaryCode, 0, parameters, screenInError);
        }

        public UIValidationResult(MT.IUIValidatable uiObject, string uiPropertyName, Severity severity, ValidationCodes secondaryCode, object[] parameters, MT.UIViewType screenInError)
        {
            // Use a PropertyValueError if they are application specific errors that should be handled on a property level
            this.ProduceUIValidationResult(uiObject, uiPropertyName, severity, UIValidationCode.PropertyValueError, secondaryCode, parameters, screenInError);
        }

        /// <summary>
        /// Builds Parameters as one property key followed by the given parameters, e.g. two
        /// parameters give a three item array.
        /// </summary>
        private void ProduceUIValidationResult(MT.IUIValidatable uiObject, string uiPropertyName, Severity severity, UIValidationCode primaryCode, ValidationCodes secondaryCode, object[] parameters, MT.UIViewType screenInError)
        {
            Severity = severity;
            /* If there is no UI Property then passing the property will make it difficult for 
             * the UI to determine as to what object produced the error.
             */
            PropertyName = uiPropertyName;
            UIObject = uiObject;
            PrimaryCode = primaryCode;
            SecondaryCode = secondaryCode;
                        
            object[] paramToPass = null;
            if (parameters != null)
            {
                paramToPass = new object[parameters.Count() + 1];
            }
            else
            {
                paramToPass = new object[1];
            }

            // uiObject must not be null or GetType throws.
            Type typeofUIObject = uiObject.GetType();

            PropertyInfo propertyInfo = null;
            try
            {
                // A property hidden with new in a derived type makes GetProperty ambiguous; the
                // retry takes only the one declared on the object's own type.
                propertyInfo = typeofUIObject.GetProperty(uiPropertyName);
            }
            catch (AmbiguousMatchException)
            {
                propertyInfo = typeofUIObject.GetProperty(uiPropertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            }

            if (propertyInfo != null)
            {
                string typeName = propertyInfo.DeclaringType.Name;

                // handling generic types
                if (typeName.Contains("`"))
                {
                    // Generic names carry a backtick arity suffix, e.g. "Model`1" becomes "Model".
                    typeName = typeName.Substring(0, typeName.IndexOf('`'));
                }

                // Key takes the form ObjectProperty_TypeName_PropertyName, using the type that
                // declares the property.
                paramToPass[0] = "ObjectProperty_" + typeName + "_" + uiPropertyName;
            }

            if (parameters != null)
            {
                for (int i = 1; i <= parameters.Count(); i++)
                {
                    paramToPass[i] = parameters[i - 1];
                }
            }

            // .Net framework does not implement an empty meta field extension when the key is empty or null
            // This would cause the message delegate to look for an extension field with a meta of [String.Empty]
            // So this is a word around to show non for the first parameter.
            if (paramToPass.Count() > 0 && paramToPass[0] == null)
            {
                paramToPass[0] = string.Empty;
            }

            Parameters = paramToPass;
            ScreenInError = screenInError;
        }

        #endregion

        #region Cleanup / Dispose
        public virtual void Cleanup()
        {
            if (UIObject != null)
            {
                UIObject = null;
            }
        }
        public void Dispose()
        {
            Dispose(true /*disposing*/);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Cleanup runs only on the first Dispose call with disposing true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // get rid of managed resources
                    Cleanup();
                }

                // get rid of unmanaged stuff
            }
            _disposed = true;
        }
        // Utility method to prevent calls after disposal
        protected void ThrowIfDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().ToString(), "Object already disposed");
            }
        }
        protected bool Disposed { get { return _disposed; } }
        #endregion

        #region IUIValidationResult Members

        public VALNEVIK.Huxley.API.Core.Validation.Severity Severity { get; private set; }
        public VALNEVIK.Huxley.UI.API.Base.IUIValidatable UIObject { get; private set; }
        public string PropertyName { get; private set; }
        public VALNEVIK.Huxley.API.ValidationCodes SecondaryCode { get; private set; }
        public VALNEVIK.Huxley.UI.API.Enums.UIValidationCode PrimaryCode { get; private set; }
        public object[] Parameters { get; private set; }
        public VALNEVIK.Huxley.UI.API.Base.UIViewType ScreenInError { get; set; }

        #endregion
    }
}
