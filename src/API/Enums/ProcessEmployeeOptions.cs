/*
 * Whether to process all employees, zero, or one individual employee, one.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum ProcessEmployeeOptions
    {
        ProcessAllEmployees,
        ProcessIndividualEmployee
    }
}
