/*
 * Image choices for the custom message box, with OldLogo as the default value.
 */
namespace VALNEVIK.Huxley.UI.Framework.Utilities.XMessageBox
{
	public enum MessageBoxImage
	{
		OldLogo,
		Logo,
		Lock,
		PaymentSchedule,
		T2pOnboarding
	}
}
