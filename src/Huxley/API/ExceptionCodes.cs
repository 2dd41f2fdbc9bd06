/*
 * Lists business exception codes by area: general and permission errors, single touch payroll, the
 * Popeye service, internet connectivity and MSuper service failures.
 */
namespace VALNEVIK.Huxley.API
{
    /// <summary>
    /// Business exception codes; each is localised by its name.
    /// </summary>
    public enum ExceptionCodes
    {
        /// <summary>
        /// This is the first member, so a code never set reads as UnknownError;
        /// HuxleyApplicationException always passes this code.
        /// </summary>
        UnknownError,
        UserPermissionInsufficient,
        STPUnAuthorised,
        PopeyeServiceCommunicationError,
        PopeyeServiceNotFoundError,
        PopeyeServiceCopyLinkError,
        PopeyeServiceEmailCopyLinkError,
        NoInternetConnectionERD,
        NoInternetConnectionMSuper,
        MSuperExceededPaymentLimitError,
        MSuperNotAuthoriserError,
        MSuperNotPayrollCreatorError,
        MSuperMultipleProductNeedReAuthorisationError,
        MSuperInvalidSupplierError,
        MSuperMobileNumberNotVerified,
        MSuperNotAuthenticatedError,
        MSuperTwoFactorAuthAttemptLimtExceededError,
        MSuperIncorrectSmsCodeError,
        MSuperExpiredSmsCodeError,
        MSuperVersionError,
        MSuperInvalidBatch,
        MSuperServiceUnavailable
    }
}
