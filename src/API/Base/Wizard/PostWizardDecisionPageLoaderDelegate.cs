/*
 * Parameterless delegate that returns the IViewWizardPage to load.
 */
namespace VALNEVIK.Huxley.UI.API.Base.Wizard
{
    public delegate IViewWizardPage PostWizardDecisionPageLoaderDelegate();
}
