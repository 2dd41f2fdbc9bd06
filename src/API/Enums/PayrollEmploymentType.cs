/*
 * Employment type filter: All is minus one and Individual is zero.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum PayrollEmploymentType
    {
        All = -1,
        Individual = 0,
        LabourHire = 1,
        Other = 2
    }
}
