/*
 * Creates view forms and shows them as modeless views, dialogs or re-shown views. It also handles
 * initialisation exceptions against a product profile and drives a working screen through set,
 * start, update and end calls.
 */
using System;
using VALNEVIK.Huxley.UI.API.Enums;

namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface IViewFormLoader
    {
        IViewForm GetNewView(bool showAsModal);
        void ShowView(IViewForm view, IParentForm parentView, bool makeVisible, IUICompanyFile companyFile);

        object ShowViewAsDialog(IViewForm view, IParentForm parentForm);
        void ReShowView(IViewForm view);

        bool HandleInitialisationException(Exception ex, IUIProductProfile profile);

        void SetWorkingScreen(WorkingScreen workingScreenType, IUIProductProfile productProfile);

        void StartWorkingScreen(string versionDescription);
        void UpdateWorkingScreen(string messageText);

        void EndWorkingScreen();
    }
}
