/*
 * Holds a wizard's return value and parameter array, taken as given without checks and settable
 * afterwards.
 */
namespace VALNEVIK.Huxley.UI.API.Base
{
    public class WizardCloseEventArgs
    {
        public WizardCloseEventArgs(object returnValue, object[] parameters)
        {
            ReturnValue = returnValue;
            Parameters = parameters;
        }

        public object ReturnValue { get; set; }

        public object[] Parameters { get; set; }
    }
}
