/*
 * Primary validation codes, from Success (value 0) through a suppressed failure to a property
 * value error.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum UIValidationCode
    {
        Success,
        FailureSuppressed,
        PropertyValueError
    }
}
