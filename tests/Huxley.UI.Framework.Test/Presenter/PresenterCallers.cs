/*
 * Minimal implementations of the program parts a UIViewPresenter works with, for presenter tests.
 * MainForm makes itself the presenter's ParentForm. Loader creates and shows ViewForm instances
 * and logs working-screen calls in Steps. Each ViewForm keeps what InitializeForm passed and, on
 * close, removes itself from the presenter's opened views with those same values. CompanyFile and
 * App hand out IUIContext transparent proxies backed by Context, which records the presenter and
 * linked view set on them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Presenter;

namespace VALNEVIK.Huxley.UI.Framework.Test.Presenter
{
    using Exception = System.Exception;

    /// <summary>The program's MDI main window.</summary>
    internal class MainForm : Form, IParentForm
    {
        public MainForm(UIViewPresenter presenter)
        {
            IsMdiContainer = true;
            UIViewPresenter = presenter;
            // The presenter is tied to this window as soon as the window is built.
            presenter.ParentForm = this;
        }

        public IUIViewPresenter UIViewPresenter { get; }
        public IUIApplication Application => null;
        public void RestoreWindowState() => WindowState = FormWindowState.Normal;
    }

    /// <summary>A screen: keeps what it shows and leaves the presenter's list when it closes.</summary>
    internal class ViewForm : Form, IViewForm
    {
        private IUIViewPresenter _presenter;
        private IUICompanyFile _companyFile;

        public UIViewType UIViewType { get; private set; }
        public EntityInfo EntityInfo { get; private set; }
        public bool HasBeenInitialised { get; private set; }
        /// <summary>
        /// An MDI child compares itself with its parent's active child; a form without a parent
        /// compares itself with Form.ActiveForm.
        /// </summary>
        public bool IsActiveForm => MdiParent != null ? MdiParent.ActiveMdiChild == this : ActiveForm == this;
        public string WaitText { get; private set; }

        /// <summary>
        /// Only the view type, presenter, company file and entity info are kept; the other
        /// arguments are ignored.
        /// </summary>
        public void InitializeForm(UIViewType viewType, IUIViewPresenter presenter, string containerTypeName, IUICompanyFile companyFile, EntityInfo entityInfo, bool showAsModal, BeginNotificationRefreshMethod refreshMethod)
        {
            UIViewType = viewType;
            _presenter = presenter;
            _companyFile = companyFile;
            EntityInfo = entityInfo;
            HasBeenInitialised = true;
        }

        public void ReinitializeForm(EntityInfo entityInfo, BeginNotificationRefreshMethod refreshMethod) => EntityInfo = entityInfo;
        public BeginNotificationRefreshMethod GetNotifyForRefreshMethodReference() => args => { };
        public void SetActiveControl() { }
        public bool ShouldHideTheConfirmationMessage() => true;
        public void ForceClose() => Close();
        public void ShowWaitAnimation(bool useFadeIn, bool useFadeOut, string description) => WaitText = description;
        public void HideWaitAnimation(bool useFadeOut) => WaitText = null;
        public void DisableUserInput() => Enabled = false;
        public void EnableUserInput() => Enabled = true;

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // Uses the values stored by InitializeForm, so InitializeForm must run before the form
            // closes, or _presenter is null here.
            _presenter.RemoveFromOpenedUIViews(UIViewType, EntityInfo, _companyFile);
        }
    }

    /// <summary>The program's form loader: one kind of screen, shown as MDI child or dialog.</summary>
    internal class Loader : IViewFormLoader
    {
        /// <summary>
        /// Working-screen calls in order. For example, SetWorkingScreen(X) then
        /// StartWorkingScreen("v") gives "set X" and "start v", then each message text and finally
        /// "end".
        /// </summary>
        public List<string> Steps { get; } = new List<string>();
        public IViewForm GetNewView(bool showAsModal) => new ViewForm();
        /// <summary>
        /// parentForm must be a Form to cast to IWin32Window, which MainForm is; the returned
        /// object is the boxed DialogResult.
        /// </summary>
        public object ShowViewAsDialog(IViewForm view, IParentForm parentForm) => ((Form)view).ShowDialog((IWin32Window)parentForm);
        public bool HandleInitialisationException(Exception ex, IUIProductProfile profile) => true;
        public void SetWorkingScreen(WorkingScreen workingScreenType, IUIProductProfile productProfile) => Steps.Add("set " + workingScreenType);
        public void StartWorkingScreen(string versionDescription) => Steps.Add("start " + versionDescription);
        public void UpdateWorkingScreen(string messageText) => Steps.Add(messageText);
        public void EndWorkingScreen() => Steps.Add("end");

        public void ShowView(IViewForm view, IParentForm parentView, bool makeVisible, IUICompanyFile companyFile)
        {
            // parentView and companyFile are unused; the form is shown with no MDI parent or
            // owner.
            if (makeVisible)
            {
                ((Form)view).Show();
            }
        }

        /// <summary>
        /// Show then Activate brings an already open form to the front.
        /// </summary>
        public void ReShowView(IViewForm view)
        {
            ((Form)view).Show();
            ((Form)view).Activate();
        }
    }

    internal class User : IUIUser
    {
        public int Id => 1;
        public string UserName => "Jo";
        public IEnumerable<IUIUserRole> Roles { get; set; } = new IUIUserRole[0];
    }

    internal class UserRole : IUIUserRole
    {
        public string Role { get; set; }
        public string Description => Role;
        public bool IsSystem => false;
    }

    /// <summary>An open company file: hands out contexts, counts licence refreshes and clean-ups.</summary>
    internal class CompanyFile : IUICompanyFile
    {
        /// <summary>
        /// A new Guid per instance, so two company files have different ids.
        /// </summary>
        public Guid Id { get; } = Guid.NewGuid();
        public User User { get; } = new User();
        public IUIUser CurrentUser => User;
        public int LicenceRefreshes { get; private set; }
        public bool CleanedUp { get; private set; }
        /// <summary>
        /// Each call makes a new Context owned by this file and returns its transparent proxy as
        /// IUIContext.
        /// </summary>
        public IUIContext GetNewContext(UIViewType viewType) => (IUIContext)new Context(this).GetTransparentProxy();
        public void RefreshLicence() => LicenceRefreshes++;
        public void Cleanup() => CleanedUp = true;
    }

    internal class App : IUIApplication
    {
        public IUIContext GetNewContext(UIViewType viewType) => (IUIContext)new Context(this).GetTransparentProxy();
        public string VersionDescription => "2026.11";
        public T CreateCollabService<T>() => default(T);
        public bool LoggedIntoCloud { get; set; }
        public IUICloudContext CloudContext => null;
        public IUIConfig Config => null;
        public Version Version => new Version(2026, 11);
    }

    /// <summary>An IUIContext handed in by the program: keeps its owner, presenter and linked view.</summary>
    internal class Context : RealProxy
    {
        /// <summary>
        /// Passing typeof(IUIContext) makes the transparent proxy implement that interface, so
        /// every call on it reaches Invoke.
        /// </summary>
        public Context(object owner) : base(typeof(IUIContext))
        {
            Owner = owner;
        }

        public object Owner { get; }
        public IUIViewPresenter Presenter { get; private set; }
        public UIViewType LinkedView { get; private set; }

        public override IMessage Invoke(IMessage msg)
        {
            // Only SetPresenter and SetLinkedView are recorded, from their first argument. Any
            // other call does nothing and gets a reply with a null return value and no out
            // arguments.
            var call = (IMethodCallMessage)msg;
            if (call.MethodName == "SetPresenter")
            {
                Presenter = (IUIViewPresenter)call.Args[0];
            }
            else if (call.MethodName == "SetLinkedView")
            {
                LinkedView = (UIViewType)call.Args[0];
            }
            return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
        }
    }
}
