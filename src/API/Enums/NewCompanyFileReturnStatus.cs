/*
 * Result after creating a new company file: None, CommandCentre or SetupAssistant.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum NewCompanyFileReturnStatus
    {
        None,
        CommandCentre,
        SetupAssistant
    }
}
