namespace VALNEVIK.Huxley.Context.CompanyFile
{
    /// <summary>
    /// The settings of a company file to be created, handed in by the caller.
    /// </summary>
    public interface INewCompanyFileSettings
    {
    }
}
