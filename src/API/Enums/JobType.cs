/*
 * Job filter: all jobs is zero, detail is one, header is two.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum JobType
    {
        AllJobs = 0x0,
        Detail = 0x1,
        Header = 0x2
    }
}
