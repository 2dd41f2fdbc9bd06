/*
 * Example host that opens one screen through the presenter and then shows a message box. Main
 * registers HelloForm for UIViewType.Generic, builds a UIViewPresenter around a FormLoader, and
 * runs MainForm, an MDI container that sets itself as the presenter's ParentForm. When the main
 * window is first shown, it asks the presenter for the Generic screen and then shows an
 * information alert. HelloForm keeps the presenter, company file and entity info it was
 * initialised with and passes them back to RemoveFromOpenedUIViews when it closes. With
 * --exit-after, a two-second timer closes any open alerts and the main window is then closed,
 * which ends Application.Run.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Mapping;
using VALNEVIK.Huxley.UI.Framework.Presenter;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Example
{
    /// <summary>The program's main window: the MDI parent the presenter opens screens in.</summary>
    internal class MainForm : Form, IParentForm
    {
        public MainForm(UIViewPresenter presenter)
        {
            Text = "Huxley.UI.Framework example";
            IsMdiContainer = true;
            Size = new System.Drawing.Size(800, 600);
            UIViewPresenter = presenter;
            // The presenter gets this window as its parent here in the constructor, before Shown
            // can fire and call ShowUIView.
            presenter.ParentForm = this;
        }

        public IUIViewPresenter UIViewPresenter { get; }
        /// <summary>
        /// Returns null.
        /// </summary>
        public IUIApplication Application => null;
        public void RestoreWindowState() => WindowState = FormWindowState.Normal;
    }

    /// <summary>The one screen: shows what it was opened for and leaves the presenter's list on close.</summary>
    internal class HelloForm : Form, IViewForm
    {
        private IUIViewPresenter _presenter;
        private IUICompanyFile _companyFile;
        private EntityInfo _entityInfo;

        public UIViewType UIViewType { get; private set; }
        public bool HasBeenInitialised { get; private set; }
        /// <summary>
        /// False when the form has no MDI parent, even if it has focus.
        /// </summary>
        public bool IsActiveForm => MdiParent != null && MdiParent.ActiveMdiChild == this;

        /// <summary>
        /// The stored view type, presenter, company file and entity info are what OnFormClosed
        /// later reports back.
        /// </summary>
        public void InitializeForm(UIViewType viewType, IUIViewPresenter presenter, string containerTypeName, IUICompanyFile companyFile, EntityInfo entityInfo, bool showAsModal, BeginNotificationRefreshMethod refreshMethod)
        {
            UIViewType = viewType;
            _presenter = presenter;
            _companyFile = companyFile;
            _entityInfo = entityInfo;
            Text = "Hello";
            Controls.Add(new Label { Text = $"Screen {viewType}, container {containerTypeName}", Dock = DockStyle.Fill });
            // Set only after the label has been added.
            HasBeenInitialised = true;
        }

        /// <summary>
        /// Only the entity info changes, so a later close reports the new entity rather than the
        /// original one.
        /// </summary>
        public void ReinitializeForm(EntityInfo entityInfo, BeginNotificationRefreshMethod refreshMethod) => _entityInfo = entityInfo;
        public BeginNotificationRefreshMethod GetNotifyForRefreshMethodReference() => null;
        public void SetActiveControl() { }
        public bool ShouldHideTheConfirmationMessage() => true;
        public void ForceClose() => Close();
        public void ShowWaitAnimation(bool useFadeIn, bool useFadeOut, string description) => UseWaitCursor = true;
        public void HideWaitAnimation(bool useFadeOut) => UseWaitCursor = false;
        public void DisableUserInput() => Enabled = false;
        public void EnableUserInput() => Enabled = true;

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // Runs after the base close handling, using values set in InitializeForm, so
            // InitializeForm must have run before the form closes or _presenter is null.
            _presenter.RemoveFromOpenedUIViews(UIViewType, _entityInfo, _companyFile);
        }
    }

    /// <summary>Creates and shows the program's screens for the presenter.</summary>
    internal class FormLoader : IViewFormLoader
    {
        /// <summary>
        /// Each call returns a fresh HelloForm, whatever showAsModal is.
        /// </summary>
        public IViewForm GetNewView(bool showAsModal) => new HelloForm();
        /// <summary>
        /// The view must be a Form and the parent must implement IWin32Window, which MainForm does
        /// through Form; the boxed DialogResult is returned.
        /// </summary>
        public object ShowViewAsDialog(IViewForm view, IParentForm parentForm) => ((Form)view).ShowDialog((IWin32Window)parentForm);
        public bool HandleInitialisationException(Exception ex, IUIProductProfile profile) => true;
        public void SetWorkingScreen(WorkingScreen workingScreenType, IUIProductProfile productProfile) { }
        public void StartWorkingScreen(string versionDescription) { }
        public void UpdateWorkingScreen(string messageText) { }
        public void EndWorkingScreen() { }

        public void ShowView(IViewForm view, IParentForm parentView, bool makeVisible, IUICompanyFile companyFile)
        {
            // When makeVisible is false the form is left hidden.
            if (makeVisible)
            {
                ((Form)view).Show();
            }
        }

        /// <summary>
        /// A screen that is already open is brought forward rather than created again.
        /// </summary>
        public void ReShowView(IViewForm view) => ((Form)view).Activate();
    }

    internal static class Program
    {
        /// <summary>
        /// --exit-after closes the message box after two seconds and then the program (for CI).
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // The mapping must exist before the presenter is asked for UIViewType.Generic in the
            // Shown handler.
            UIView.AddMapping(UIViewType.Generic, typeof(HelloForm));
            var presenter = new UIViewPresenter(new FormLoader());
            var main = new MainForm(presenter);
            main.Shown += (s, e) =>
            {
                // A default EntityInfo: Id, EntityType and Parameters are null, Mode is None, and
                // RefreshMethods is an empty list.
                presenter.ShowUIView(UIViewType.Generic, new EntityInfo());
                if (args.Contains("--exit-after"))
                {
                    // Windows Forms timer with Interval 2000, so it ticks on the UI thread about
                    // two seconds after Start.
                    var timer = new Timer { Interval = 2000 };
                    timer.Tick += (t, a) =>
                    {
                        // Stopped on the first tick, so it fires only once.
                        timer.Stop();
                        // ToList copies the matching forms first, because closing a form changes
                        // Application.OpenForms while it is being enumerated.
                        Application.OpenForms.OfType<MessageBoxAlert>().ToList().ForEach(f => f.Close());
                    };
                    timer.Start();
                }
                // The timer is started before this call, so its tick can reach an alert that is
                // opened here.
                MessageBoxAlert.Show(MessageBoxAlertType.Information, "The Hello screen was opened through UIViewPresenter.");
                if (args.Contains("--exit-after"))
                {
                    // Closing the main form ends Application.Run, and with it the program.
                    main.Close();
                }
            };
            Application.Run(main);
        }
    }
}
