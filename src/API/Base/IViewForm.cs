/*
 * Contracts between the presenter and the forms it manages. IViewForm is a screen that the
 * presenter initialises, reinitialises, shows, locks and closes; IParentForm is the MDI main
 * window; IUIViewPresenter keeps track of open screens and logout. EntityInfo describes what a
 * screen opens, and BeginNotificationRefreshMethod delegates receive UINotificationArgs.
 */
using System;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A screen form the program hands in; the presenter opens, reuses and closes it.
    /// </summary>
    public interface IViewForm : IDisposable
    {
        UIViewType UIViewType { get; }
        bool HasBeenInitialised { get; }
        /// <summary>
        /// Visible and MdiParent match Form's own properties, so a Form subclass satisfies them
        /// without extra code, as HelloForm does.
        /// </summary>
        bool Visible { get; set; }
        bool IsActiveForm { get; }
        Form MdiParent { get; set; }
        void InitializeForm(UIViewType viewType, IUIViewPresenter presenter, string containerTypeName, IUICompanyFile companyFile, EntityInfo entityInfo, bool showAsModal, BeginNotificationRefreshMethod refreshMethod);
        void ReinitializeForm(EntityInfo entityInfo, BeginNotificationRefreshMethod refreshMethod);
        BeginNotificationRefreshMethod GetNotifyForRefreshMethodReference();
        void SetActiveControl();
        bool ShouldHideTheConfirmationMessage();
        void ForceClose();
        void ShowWaitAnimation(bool useFadeIn, bool useFadeOut, string description);
        void HideWaitAnimation(bool useFadeOut);
        void DisableUserInput();
        void EnableUserInput();
    }

    /// <summary>
    /// The program's main (MDI) form.
    /// </summary>
    public interface IParentForm
    {
        /// <summary>
        /// Cursor, Activate and BringToFront also match Form members, so MainForm only has to add
        /// the rest.
        /// </summary>
        Cursor Cursor { get; set; }
        void RestoreWindowState();
        void Activate();
        void BringToFront();
        IUIViewPresenter UIViewPresenter { get; }
        IUIApplication Application { get; }
    }

    public interface IUIViewPresenter
    {
        IParentForm ParentForm { get; set; }
        IUICompanyFile ActiveCompanyFile { get; }
        IUIProductProfile ProductProfile { get; }
        void SetForcedCompanyLogout();
        void InvokeForceCompanyLogout();
        /// <summary>
        /// HelloForm calls this from OnFormClosed, passing the view type, entity info and company
        /// file it was initialised with.
        /// </summary>
        void RemoveFromOpenedUIViews(UIViewType uiViewType, EntityInfo eInfo, IUICompanyFile companyDB);
    }

    public interface IWaitAnimation : IDisposable
    {
    }

    public enum WorkingScreen
    {
        None
    }

    public enum EditMode
    {
        None,
        Add,
        Edit
    }

    /// <summary>
    /// The refresh callback type that screens hand around; EntityInfo.RefreshMethods holds a list
    /// of these.
    /// </summary>
    public delegate void BeginNotificationRefreshMethod(UINotificationArgs args);

    public delegate void ForceCompanyLogoutEventHandler(object sender, ForceCompanyLogoutEventHandlerArgs e);

    public class ForceCompanyLogoutEventHandlerArgs : EventArgs
    {
        public ForceCompanyLogoutEventHandlerArgs(string companyFileToOpen)
        {
            CompanyFileToOpen = companyFileToOpen;
        }

        public string CompanyFileToOpen { get; }
    }

    /// <summary>
    /// What a screen shows: the entity type and id, how it is edited, and who to notify.
    /// </summary>
    public class EntityInfo
    {
        /// <summary>
        /// Leaves Id, EntityType and Parameters null and Mode at None, the first EditMode value.
        /// </summary>
        public EntityInfo()
        {
        }

        /// <summary>
        /// Parameters is a params array, so a call with no extra arguments stores an empty array
        /// rather than null.
        /// </summary>
        public EntityInfo(Type entityType, object id, EditMode mode, params object[] parameters)
        {
            EntityType = entityType;
            Id = id;
            Mode = mode;
            Parameters = parameters;
        }

        public object Id { get; set; }
        public Type EntityType { get; set; }
        public EditMode Mode { get; set; }
        public object[] Parameters { get; set; }
        /// <summary>
        /// Starts as an empty list, so it is non-null unless a caller assigns null.
        /// </summary>
        public System.Collections.Generic.List<BeginNotificationRefreshMethod> RefreshMethods { get; set; } = new System.Collections.Generic.List<BeginNotificationRefreshMethod>();
    }

    public class UINotificationArgs
    {
        public UIViewType ViewType { get; set; }
        public Type NotifiedType { get; set; }
    }
}
