/*
 * Contract for binding to a named property of an object and exposing the bound name.
 */
namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface IBindableAndFormattable
    {
        string BoundPropertyName { get; }
        string BindingControlSource { get; set; }

        void ApplyBindingAndFormatting(object objectToBindTo, string propertyToBind);
    }
}
