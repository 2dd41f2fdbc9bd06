/*
 * Event handler delegate with a sender and a WizardCloseEventArgs carrying a return value and
 * parameters.
 */
namespace VALNEVIK.Huxley.UI.API.Base
{
    public delegate void CloseWizardEventHandler(object sender, WizardCloseEventArgs e);
}
