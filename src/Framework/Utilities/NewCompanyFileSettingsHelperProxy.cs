/*
 * Implements INewCompanyFileSettingsHelper by forwarding both calls to ClientNetworkHelper, which
 * builds a new NewCompanyFileSettingsHelper for each call.
 */
using VALNEVIK.Huxley.API.Services.Helpers.NewCompanyFileService;
using VALNEVIK.Huxley.Context.CompanyFile;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
	public class NewCompanyFileSettingsHelperProxy : INewCompanyFileSettingsHelper
	{
		public string SerializeToString(INewCompanyFileSettings settings)
		{
			return ClientNetworkHelper.SerializeCompanyFileSettingsToString(settings);
		}

		public INewCompanyFileSettings DeserializeFromString(string settings)
		{
			return ClientNetworkHelper.DeserializeCompanyFileSettingsFromString(settings);
		}
	}
}
