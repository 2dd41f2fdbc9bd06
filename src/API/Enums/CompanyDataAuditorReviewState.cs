/*
 * Result of one audit review, from Clean at zero through to ExceptionsFound.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum CompanyDataAuditorReviewState
    {
        Clean,
        Ok,
        PossibleIssues,
        FoundTransactions,
        ExceptionsFound
    }
}
