using AR.Common;

namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// Values are implicit after Ok = 0, so a member must never be inserted or removed in the
    /// middle; new codes go at the end.
    /// </summary>
    public enum UIExceptionCode
    {
        // do not remove or renumber any of these
        Ok = 0,

        DataNoLongerValid,
        SecondarySaveFailed,
        SaveCancelledDueToWarningPrompt,
        ValidationException,
        ElectronicReportingSpecNotAvailable,
        TellMeAboutParseError,
        InvalidControllerInitialisationParameters,
        DuplicateModelMapping,
        DuplicateControllerForContainerMapping,
        DuplicateUIViewTypeForContainerMapping,
        NoControllersDefinedForContainer,
        NoContextDefinedForViewType,
        DeleteCancelledDueToWarnings,
        CouldNotCreateAnInstanceOfAService, 
        DuplicateValueInserted,
        /// <summary>
        ///     This exception should never be thrown from view code, it is a safe guard for the framework
        /// </summary>
        UnknownContext,
        CantCreateContext,
        ProcessOfContainerHasNotBeenInitiated,
        UnableToCreateNewInstanceOfContainerObject,
        InvalidCustomerReimburseSummaryId,
        InvalidInitialisationNoPresenterAvailable,
        DeletingServiceIsNotAvaliable,
        InvalidUIState,
        MissingSessionStore,
        MissingContext
    }
}
