/*
 * A contract for turning new company-file settings into a string and reading them back from one.
 */
using VALNEVIK.Huxley.Context.CompanyFile;

namespace VALNEVIK.Huxley.API.Services.Helpers.NewCompanyFileService
{
    public interface INewCompanyFileSettingsHelper
    {
        string SerializeToString(INewCompanyFileSettings settings);

        INewCompanyFileSettings DeserializeFromString(string settings);
    }
}
