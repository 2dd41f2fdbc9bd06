/*
 * Kind of guided flow: Wizard is zero, Assistant is one.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum WizardTypes
    {
        Wizard,
        Assistant
    }
}
