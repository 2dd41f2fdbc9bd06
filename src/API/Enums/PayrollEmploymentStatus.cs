/*
 * Employment status filter: All is minus one, FullTime is zero and Casual is three.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum PayrollEmploymentStatus
    {
        All = -1,
        FullTime = 0,
        PartTime = 1,
        Other = 2,
        Casual = 3
    }
}
