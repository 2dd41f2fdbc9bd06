/*
 * Published event giving a company file to open and a source string.
 */
namespace VALNEVIK.Huxley.UI.Framework.Utilities.EventPublisher
{
	public interface IForceCompanyLogoutEvent : IPublishEvent
	{
		string CompanyFileToOpen { get; }
		string Source { get; }
	}
}
