/*
 * Tests the MDI view presenter against a real, shown main form. The static constructor registers
 * view-type-to-form mappings and one notification pairing once for the class. The instance
 * constructor gives each test a fresh presenter, main form and company file, and Dispose tears
 * them down. Tests open screens through Open and then check the presenter's tracking queries,
 * company-file switching, modal dialogs driven by DialogDriver callbacks, and wait animations that
 * the shared loader records as steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting;
using System.Windows.Forms;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Mapping;
using VALNEVIK.Huxley.UI.Framework.Presenter;
using VALNEVIK.Huxley.UI.Framework.Test.MessageBoxes;
using VALNEVIK.Huxley.UI.Utilities;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.Presenter
{
    /// <summary>
    /// xUnit builds a new instance for every test, so the constructor and Dispose run around each
    /// test, while the static registrations persist for the whole class.
    /// </summary>
    public class UIViewPresenterTests : IDisposable
    {
        /// <summary>
        /// The same loader goes to the presenter and to the factory in
        /// UIViewFactory_ShowsTheViewWhenAskedForAVisibleOne, and its Steps list is read back in
        /// the wait-animation test.
        /// </summary>
        private readonly Loader _loader = new Loader();
        private readonly UIViewPresenter _presenter;
        private readonly MainForm _main;
        private readonly CompanyFile _file = new CompanyFile();

        /// <summary>
        /// These registrations are static and global, so they stay in force for every test that
        /// runs afterwards in the process.
        /// </summary>
        static UIViewPresenterTests()
        {
            // The program's registrations: a buying invoice listens when a selling invoice opens.
            UIView.AddMapping(UIViewType.Generic, typeof(ViewForm));
            UIView.AddMapping(UIViewType.SellingInvoice, typeof(ViewForm));
            UIView.AddMapping(UIViewType.BuyingInvoice, typeof(ViewForm));
            // The trailing "Purchases" is the role that
            // ShowUIView_RequiresOneOfTheMappedPermissions grants before this view will open.
            UIView.AddMapping(UIViewType.BuyingReceipt, typeof(ViewForm), "Purchases");
            // ShowUIView_HandsEachListeningScreenOneRefreshCallback depends on this pairing.
            UIViewTypeNotification.InjectUIViewTypeToUIViewTypeMappings(new List<KeyValuePair<UIViewType, UIViewType>>
            {
                new KeyValuePair<UIViewType, UIViewType>(UIViewType.SellingInvoice, UIViewType.BuyingInvoice)
            });
        }

        /// <summary>
        /// MainForm takes the presenter, so the presenter must be built first. The form is shown
        /// before any view opens, because tests assert on child visibility and the active MDI
        /// child. The file is added last so that it is the active company file.
        /// </summary>
        public UIViewPresenterTests()
        {
            _presenter = new UIViewPresenter(_loader);
            _main = new MainForm(_presenter);
            _main.Show();
            _presenter.AddCompanyFile(_file);
        }

        /// <summary>
        /// Disposing the main form after each test keeps its window out of the next test.
        /// </summary>
        public void Dispose()
        {
            _main.Dispose();
        }

        /// <summary>
        /// Opens a view for a string entity in edit mode and returns the main form's active MDI
        /// child. If nothing opened, the cast of a null child yields null rather than throwing.
        /// </summary>
        private ViewForm Open(UIViewType type, object id = null)
        {
            _presenter.ShowUIView(type, new EntityInfo(typeof(string), id, EditMode.Edit));
            return (ViewForm)_main.ActiveMdiChild;
        }

        [Fact]
        public void ShowUIView_OpensAnMdiChildAndReusesItForTheSameRecord()
        {
            var form = Open(UIViewType.Generic, 7);
            // The same type and id 7 a second time is expected to bring back the existing form,
            // not add another.
            _presenter.LaunchUIView(UIViewType.Generic, new EntityInfo(typeof(string), 7, EditMode.Edit));

            Assert.Same(form, Assert.Single(_presenter.GetOpenedViewFormsOfType(UIViewType.Generic)));
            Assert.Same(_main, form.MdiParent);
            Assert.True(form.Visible);
        }

        [Fact]
        public void ShowUIView_ShowsNothingForAViewTypeWithoutMapping()
        {
            // NotSet has no registered mapping, so no form may appear either in the presenter or
            // among the application's open forms.
            _presenter.ShowUIView(UIViewType.NotSet, new EntityInfo());

            Assert.False(_presenter.HasFormsOpen());
            Assert.Empty(Application.OpenForms.OfType<ViewForm>());
        }

        [Fact]
        public void ShowUIView_RequiresOneOfTheMappedPermissions()
        {
            // With no roles, the security failure is expected to arrive wrapped in an application
            // exception. Once the user holds "Purchases", the same open succeeds.
            var error = Assert.Throws<HuxleyApplicationException>(() => Open(UIViewType.BuyingReceipt));
            Assert.IsType<HuxleySecurityException>(error.InnerException);
            Assert.False(_presenter.HasFormsOpen());

            _file.User.Roles = new[] { new UserRole { Role = "Purchases" } };
            Assert.NotNull(Open(UIViewType.BuyingReceipt));
        }

        [Fact]
        public void ShowUIView_HandsEachListeningScreenOneRefreshCallback()
        {
            // The BuyingInvoice screen listens for SellingInvoice through the static pairing, but
            // the Generic screen does not. Two screens are open, yet exactly one callback is
            // expected.
            Open(UIViewType.BuyingInvoice);
            Open(UIViewType.Generic);
            var entityInfo = new EntityInfo();

            _presenter.ShowUIView(UIViewType.SellingInvoice, entityInfo);

            Assert.Single(entityInfo.RefreshMethods);
        }

        [Fact]
        public void OpenUIViewHidden_TracksAScreenThatIsNotShown()
        {
            _presenter.OpenUIViewHidden(UIViewType.Generic, new EntityInfo());

            // The hidden screen counts when the flag is false, and setting the flag to true is
            // expected to exclude it.
            Assert.True(_presenter.HasFormsOpen(UIViewType.Generic, false));
            Assert.False(_presenter.HasFormsOpen(UIViewType.Generic, true));
        }

        [Fact]
        public void UIViewFactory_ShowsTheViewWhenAskedForAVisibleOne()
        {
            var factory = new UIViewFactory(_file);
            factory.SetViewFormLoader(_loader);

            // The final true asks for a visible view. The single tracked view's form is then
            // checked for Visible.
            factory.ShowUIView(_presenter, UIViewType.Generic, new EntityInfo(), false, null, true);

            Assert.True(((Form)Assert.Single(factory.GetViewInfos()).Form).Visible);
        }

        [Fact]
        public void ShowUIViewDialog_ReturnsTheLoadersResultAndForgetsTheDialog()
        {
            var trackedWhileShown = false;
            // The callback runs while the modal dialog is up. Setting DialogResult on a modal form
            // closes it and lets ShowUIViewDialog return.
            DialogDriver.WhenShown<ViewForm>(dialog =>
            {
                trackedWhileShown = _presenter.HasFormsOpen(UIViewType.Generic);
                dialog.DialogResult = DialogResult.OK;
            });

            var result = _presenter.ShowUIViewDialog(UIViewType.Generic, new EntityInfo());

            Assert.Equal(DialogResult.OK, result);
            Assert.True(trackedWhileShown);
            // The dialog was tracked while shown but is no longer tracked once closed.
            Assert.False(_presenter.HasFormsOpen());
        }

        [Fact]
        public void OpenScreens_AreFoundReactivatedAndClosed()
        {
            // Generic ids 1 and 2, then the invoice. The invoice is active because it opened last,
            // and GetOpenFormOfType is expected to give the first Generic form.
            var first = Open(UIViewType.Generic, 1);
            var second = Open(UIViewType.Generic, 2);
            var invoice = Open(UIViewType.SellingInvoice);

            Assert.Same(invoice, _presenter.GetActiveForm());
            Assert.Same(first, _presenter.GetOpenFormOfType(UIViewType.Generic));
            Assert.True(_presenter.ReactivateFirstFormOfType(UIViewType.Generic, 2));
            Assert.Same(second, _presenter.GetActiveForm());

            // Closing by entity type and id 1 disposes only the first form. The second Generic
            // form keeps "open except invoice" true.
            _presenter.CloseEntityFormIfOpen(UIViewType.Generic, typeof(string), 1);
            Assert.True(first.IsDisposed);
            Assert.True(_presenter.HasFormsOpenExceptTypes(UIViewType.SellingInvoice));

            // Closing everything but the invoice returns true and leaves the invoice alone.
            Assert.True(_presenter.CloseAllFormsExceptType(UIViewType.SellingInvoice));
            Assert.Same(invoice, Assert.Single(_presenter.GetOpenedViewFormsOfType(UIViewType.SellingInvoice)));
            Assert.False(_presenter.HasFormsOpen(UIViewType.Generic));
        }

        [Fact]
        public void CheckFormCanLoad_AsksBeforeClosingTheOtherScreens()
        {
            Open(UIViewType.Generic);
            // Generic is in the passed list of types, so no prompt is needed and the load is
            // allowed.
            Assert.True(_presenter.CheckFormCanLoad(UIViewType.SellingInvoice, "Invoice", new[] { UIViewType.Generic }));

            // The callback must be registered before the call, because the alert is modal. Cancel
            // keeps the Generic screen and refuses the load, while OK closes it and allows the
            // load.
            DialogDriver.WhenShown<MessageBoxAlert>(box => Click(box, DialogResult.Cancel));
            Assert.False(_presenter.CheckFormCanLoad(UIViewType.SellingInvoice, "Invoice", null));
            Assert.True(_presenter.HasFormsOpen(UIViewType.Generic));

            DialogDriver.WhenShown<MessageBoxAlert>(box => Click(box, DialogResult.OK));
            Assert.True(_presenter.CheckFormCanLoad(UIViewType.SellingInvoice, "Invoice", null));
            Assert.False(_presenter.HasFormsOpen(UIViewType.Generic));
        }

        /// <summary>
        /// Picks the first visible button whose DialogResult matches. First throws if the box has
        /// no such button.
        /// </summary>
        private static void Click(Form box, DialogResult result)
        {
            DialogDriver.All<Button>(box).First(b => b.Visible && b.DialogResult == result).PerformClick();
        }

        [Fact]
        public void HideAllModalsExcept_HidesOpenDialogsUntilShowHiddenModals()
        {
            // Records opacity and enabled state after hiding and again after showing, all while
            // the dialog is up.
            var seen = new List<object>();
            DialogDriver.WhenShown<ViewForm>(dialog =>
            {
                _presenter.HideAllModalsExcept();
                seen.Add(dialog.Opacity);
                seen.Add(dialog.Enabled);
                _presenter.ShowHiddenModals();
                seen.Add(dialog.Opacity);
                seen.Add(dialog.Enabled);
                dialog.DialogResult = DialogResult.Cancel;
            });

            _presenter.ShowUIViewDialog(UIViewType.Generic, new EntityInfo());

            // The opacities are written as 0d and 1d because boxed doubles only equal boxed
            // doubles, so a boxed int 0 would not match.
            Assert.Equal(new object[] { 0d, false, 1d, true }, seen);
        }

        [Fact]
        public void CompanyFiles_AreSwitchedRefreshedAndRemovedWithTheirScreens()
        {
            var changes = 0;
            // Counts ActiveCompanyFileChanged raises across the whole test, so the expected totals
            // are cumulative.
            _presenter.ActiveCompanyFileChanged += (s, e) => changes++;
            Open(UIViewType.Generic);
            var other = new CompanyFile();

            // Adding null is exercised before the real add. Once other is active, the Generic
            // screen opened under _file no longer counts as open. Two raises are expected by the
            // time the refresh finishes.
            _presenter.AddCompanyFile(null);
            _presenter.AddCompanyFile(other);
            Assert.Same(other, _presenter.ActiveCompanyFile);
            Assert.False(_presenter.HasFormsOpen());
            _presenter.RefreshActiveCompanyFile();
            Assert.Equal(1, other.LicenceRefreshes);
            Assert.Equal(2, changes);

            // Removing other falls back to _file, cleans other up, and makes _file's Generic
            // screen count again, which makes three raises. Removing the last file leaves no
            // active file, which makes four.
            _presenter.RemoveCompanyFile(other);
            Assert.Same(_file, _presenter.ActiveCompanyFile);
            Assert.True(other.CleanedUp);
            Assert.True(_presenter.HasFormsOpen(UIViewType.Generic));
            Assert.Equal(3, changes);

            _presenter.RemoveCompanyFile(_file);
            Assert.Null(_presenter.ActiveCompanyFile);
            Assert.Equal(4, changes);
        }

        [Fact]
        public void GetNewContext_ComesFromTheActiveFileOrElseTheApplication()
        {
            var app = new App();
            // The application is the owner that contexts fall back to when no company file is
            // active.
            _presenter.SetApplication(app);

            // GetNewContext returns a transparent proxy, and GetRealProxy recovers the Context
            // behind it so that its owner, presenter and linked view can be read.
            var context = (Context)RemotingServices.GetRealProxy(_presenter.GetNewContext(UIViewType.Employees));
            Assert.Same(_file, context.Owner);
            Assert.Same(_presenter, context.Presenter);
            Assert.Equal(UIViewType.Employees, context.LinkedView);

            _presenter.RemoveCompanyFile(_file);
            Assert.Same(app, ((Context)RemotingServices.GetRealProxy(_presenter.GetNewContext(UIViewType.Login))).Owner);
        }

        [Fact]
        public void InvokeForceCompanyLogout_RaisesItsEventUntilAnotherFileOpens()
        {
            ForceCompanyLogoutEventHandlerArgs raised = null;
            _presenter.ForceCompanyLogout += (s, e) => raised = e;

            // The event carries the name of the file to open. The forced-logout flag stays set
            // until another company file is added.
            _presenter.InvokeForceCompanyLogout("Clearwater");

            Assert.Equal("Clearwater", raised.CompanyFileToOpen);
            Assert.True(_presenter.IsForcedCompanyLogout);
            _presenter.AddCompanyFile(new CompanyFile());
            Assert.False(_presenter.IsForcedCompanyLogout);
        }

        [Fact]
        public void CreateWaitAnimation_AnimatesTheActiveScreenOrElseStartsTheWorkingScreen()
        {
            _presenter.SetApplication(new App());
            // With no screen open, no animation object is expected. The working-screen calls go to
            // the loader, which records a start step, the update text and an end step.
            Assert.Null(_presenter.CreateWaitAnimation("Saving"));
            _presenter.UpdateWorkingScreen("Loading");
            _presenter.EndWorkingScreen();
            Assert.Equal(new[] { "start 2026.11", "Loading", "end" }, _loader.Steps);

            var form = Open(UIViewType.Generic);
            // With a screen active, the animation sets its wait text and disables it. Disposing
            // the animation clears the text and enables the screen again.
            using (_presenter.CreateWaitAnimation(true, false, false, "Saving"))
            {
                Assert.Equal("Saving", form.WaitText);
                Assert.False(form.Enabled);
            }
            Assert.Null(form.WaitText);
            Assert.True(form.Enabled);
        }
    }
}
