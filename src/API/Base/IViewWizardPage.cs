using System;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// The View interface for Wizard Page Forms: one page of a wizard or assistant, with its own
    /// caption, enabled state and Next button state.
    /// </summary>
    public interface IViewWizardPage : IViewBusinessObject
    {
        string PageText { get; set; }
        bool PageEnabled { get; set; }
        bool PageSuspended { get; set; }
        bool IsPageValid { get; }
        bool AllowInitialFocusOnControl { get; set; }
        /// <summary>
        /// Raised when PageEnabled changes, so the wizard can update its navigation.
        /// </summary>
        event EventHandler PageEnabledChanged;
        /// <summary>
        /// Lets a page ask the wizard hosting it to close.
        /// </summary>
        event CloseWizardEventHandler TriggerWizardClose;
        bool PageHasBeenNavigated { get; set; }
        string PageNextButtonText { get; set; }
        /// <summary>
        /// Nullable: a null value leaves the wizard's own Next button state as it is, as opposed to
        /// forcing it on or off.
        /// </summary>
        bool? PageButtonNextEnabled { get; set; }

        /// <summary>
        /// Checks the page; the outcome is read through IsPageValid.
        /// </summary>
        void ValidatePage();

        /// <summary>
        /// Indicates to the page that the wizard is leaving this page
        /// </summary>
        /// <param name="args"></param>
        void OnPageLeaving(PageLeavingEventArgs args);

        /// <summary>
        /// Indicates to the page that the wizard is activating (entering) this page
        /// </summary>
        /// <param name="args"></param>
        void OnPageActivating(PageActivatingEventArgs args);

        /// <summary>
        /// The args default to null, so implementers must accept a call with no args.
        /// </summary>
        void OnPageActivated(PageActivatedEventArgs args = null);
    }
}
