namespace VALNEVIK.Huxley.UI.Utilities
{
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Input;
    using System.Windows.Threading;
    using API.Base;
    using VALNEVIK.Huxley.Utilities;
    using Binding = System.Windows.Forms.Binding;
    using ControlBindingsCollection = System.Windows.Forms.ControlBindingsCollection;
    
    /// <summary>
    /// Provides a series of general extension methods for various classes.
    /// </summary>
    public static class GeneralExtensionMethods
    {
        /// <summary>
        /// A no-op delegate; only the wait for it matters, not what it runs.
        /// </summary>
        private static Action EmptyDelegate = delegate { };

        /// <summary>
        /// Evokes a UI refresh on the given UIElement.
        /// </summary>
        /// <param name="uiElement">The element to refresh.</param>
        public static void Refresh(this UIElement uiElement)
        {
            // Exception added to resolve production issue.  Root cause of exception is currently unknown, however in some scenarios it is fatal to the application.
            // The application only needs this method for presentation purposes, but allows the speific window to function properly.  If the error continues, 
            // further investigation is required.  
            try
            {
                // Invoking a no-op synchronously at Input priority blocks until higher-priority
                // work, layout and render included, has drained, which forces the element to
                // repaint.
                uiElement.Dispatcher.Invoke(DispatcherPriority.Input, EmptyDelegate);
            }
            catch (Exception exc)
            {

            }
        }

        /// <summary>
        /// Read the DataBinding value from the data source into the control's value.
        /// </summary>
        /// <param name="bindableControl">The control to read the value for.</param>
        /// <remarks>
        /// All Huxley composite controls, such as VALNEVIKListView and VALNEVIKDate, only work 
        /// with finding the data binding by using the property name of the control. 
        /// This is a hack to folow the constraints of being able to use common lines of 
        /// code across each Huxley control until expert data binding is resolved.
        /// </remarks>
        public static void ReadValueFromDataSource(this IBindableAndFormattable bindableControl)
        {
            // Throws InvalidCastException if the implementer is not a WinForms Control; a missing
            // binding returns null and is skipped.
            Binding binding = ((Control)bindableControl).DataBindings[bindableControl.BoundPropertyName];
            binding?.ReadValue();
        }

        /// <summary>
        /// Writes the DataBinding value in the control to the data source.
        /// </summary>
        /// <param name="bindableControl">The control to write the value for.</param>
        /// <remarks>
        /// All Huxley composite controls, such as VALNEVIKListView and VALNEVIKDate, only work 
        /// with finding the data binding by using the property name of the control. 
        /// This is a hack to folow the constraints of being able to use common lines of 
        /// code across each Huxley control until expert data binding is resolved.
        /// </remarks>
        public static void WriteValueToDataSource(this IBindableAndFormattable bindableControl)
        {
            Binding binding = ((Control)bindableControl).DataBindings[bindableControl.BoundPropertyName];
            binding?.WriteValue();
        }
        
        /// <summary>
        /// Focuses the given UIElement.
        /// </summary>
        /// <param name="uiElement">The control to focus.</param>
        public static void FocusMe(this UIElement uiElement)
        {
            // Deferred to Render priority so the focus request runs after pending layout, when the
            // element can take focus.
            uiElement.Dispatcher.BeginInvoke(
            DispatcherPriority.Render,
            new Action(
                delegate ()
                {
                    uiElement.Focus();
                    // Sets logical focus and keyboard focus separately, since in WPF one does not
                    // always imply the other.
                    Keyboard.Focus(uiElement);
                }
                )
            );
        }

        /// <summary>
        /// Focuses a given control by searching for an appropriate alternative to focus on.
        /// </summary>
        /// <param name="control">The control to focus.</param>
        /// <remarks>All control types that do not respond to normal focus methods result in an alternative being
        /// called in a chain reaction: CanSelect -> Select() -> CanFocus -> Focus() -> Force Select().</remarks>
        /// <example>IAPIERPControl edtTaxString.FocusEx()</example>
        public static bool FocusEx(this Control control)
        {
            var focused = false;

            // Select() returns nothing, so success is assumed when CanSelect is true.
            if (control.CanSelect)
            {
                control.Select();
                focused = true;
            }
            else if (control.CanFocus)
            {
                focused = control.Focus();
            }

            if (!focused)
            {
                // Last resort for controls reporting neither ability; Focused tells whether it
                // worked.
                control.Select();
                focused = control.Focused;
            }

            return focused;
        }

        /// <summary>
        /// Retrieves the useable size of a FrameworkElement from either the ActualWidth (as displayed) 
        /// or the Width (as it was created) of the control. This method will compare either/both values
        /// and return the greater of the two respective Width and Height properties for the given
        /// FrameworkElement.
        /// </summary>
        /// <param name="frameworkElement">The element to retrieve the sizing from.</param>
        /// <returns>The greater size of either the ActualWidth (display size) or Width (provided/planned sizing) property of the given FrameworkElement.</returns>
        public static Size GetUIUsableSize(this FrameworkElement frameworkElement)
        {
            double val1, val2;
            Size usableSize = new Size();

            // Width is NaN until set explicitly; GetUIUsableValue is relied on to turn that into a
            // comparable number.
            val1 = frameworkElement.Width.GetUIUsableValue();
            val2 = frameworkElement.ActualWidth.GetUIUsableValue();
            usableSize.Width = val2 > val1 ? val2 : val1;

            val1 = frameworkElement.Height.GetUIUsableValue();
            val2 = frameworkElement.ActualHeight.GetUIUsableValue();
            usableSize.Height = val2 > val1 ? val2 : val1;

            return usableSize;
        }

        /// <summary>
        /// Determines if the source Thickness property is the same size as the given target.
        /// </summary>
        /// <param name="self">The source or invoking object.</param>
        /// <param name="compare">The comparison target.</param>
        /// <returns>If he source and target are the same.</returns>
        public static bool IsSameSize(this Thickness self, Thickness compare)
        {
            return self.Left == compare.Left && self.Top == compare.Top && self.Right == compare.Right && self.Bottom == compare.Bottom;
        }

        /// <summary>
        /// Converts a string to valid file-name characters. This is done by removing all invalid
        /// file chars from the string.
        /// </summary>
        /// <param name="filename">The string to convert.</param>
        /// <returns>A valid file name string, or an empty string if it contains all invalid characters.</returns>
        public static string ToFileName(this string filename)
        {
            string name = filename;

            // Every invalid character is removed, not replaced, so a name made only of invalid
            // characters becomes an empty string.
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c.ToString(), string.Empty);
            }

            return name;
        }

        /// <summary>
        /// Smart invalidation function that removes an existing binding on a given property name from a binding collection.
        /// </summary>
        /// <param name="dataBindings">The bindings collection.</param>
        /// <param name="controlBindingPropertyName">The name of the property to bind for the bindings collection.</param>
        /// <param name="objectToBindTo">The target object for the bind.</param>
        /// <param name="propertyToBind">The name of the target objects property to bind to in conjunction with the binding control name.</param>
        /// <returns>If the binding has been removed.</returns>
        public static bool InvalidateBinding(this ControlBindingsCollection dataBindings, string controlBindingPropertyName, object objectToBindTo, string propertyToBind)
        {
            //
            // Temp fix to production issue. Will need investigation to fully remove this.
            // Where a second company file is opened after opening an initial company, a
            // null exception is thrown.  Adding check to remove null bindings allows the
            // application to continue usage.
            //
            bool returnVal = true;
            // The target object and property parameters are not used; only the control property
            // name selects the binding to remove.
            Binding existingBinding = dataBindings[controlBindingPropertyName];

            if (existingBinding != null)
                dataBindings.Remove(existingBinding);

            // Always true, so callers always go on to add the new binding.
            return returnVal;
        }

        /// <summary>
        /// Given the removes a named binding.
        /// </summary>
        /// <param name="control">The control to remove the named binding from.</param>
        /// <param name="propertyName">The properties name to remove from the binding collection.</param>
        public static void RemoveNamedBinding(this Control control, string propertyName)
        {
            Binding existingBinding = control.DataBindings[propertyName];
            if (existingBinding != null)
                control.DataBindings.Remove(existingBinding);
        }

        /// <summary>
        /// Binds a given property name from a given data source and data member while invalidating existing bindings.
        /// </summary>
        /// <param name="propertyName">The name of the property to bind to from the target object.</param>
        /// <param name="dataSource">The 'object' that will be bound to the given control.</param>
        /// <param name="dataMember">The name of the property on the 'object' (dataSource) that should represent the control's value.</param>
        public static void BindProperty(this ControlBindingsCollection collection, string propertyName, object dataSource, string dataMember)
        {
            // Removing first avoids the ArgumentException WinForms throws when two bindings target
            // the same control property.
            if (collection.InvalidateBinding(propertyName, dataSource, dataMember))
                collection.Add(propertyName, dataSource, dataMember);
        }
    }
}
