/*
 * Keys for message options; members take implicit values 0 to 12 in declaration order, so
 * inserting one shifts every later value, which matters wherever these numbers are stored.
 */
namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
	public enum MessageOptionType
	{
		ShowBackorderAlertMessage,
		ShowMPoweredMessage,
		ShowInvoiceSentMessage,
		ShowConnectBankAccount,
        ShowSecureInvoicingNonExpiredMessageBox,
        ShowSecureInvoicingExpiredMessageBox,
        ShowSecureInvoicingNonExpiredMessageBoxForOipSubmitted,
        ShowSecureInvoicingForIsNewToInvoices,
		ShowPartialPaymentFeedback,
		PaymentScheduleFeedbackPartPaymentEmailCount,
		PaymentScheduleFeedbackShown,
		ShowTapToPayOnboardingMessageBox,
		ShowPaymentScheduleAnnouncement
    }
}
