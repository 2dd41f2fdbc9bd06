/*
 * Tracks the company files the WinForms client has open and sends view requests to the
 * UIViewFactory that belongs to the active file. Each opened file gets a
 * CompanyFileUIViewFactoryMapping in a shared list, and its IsActive flag decides
 * ActiveCompanyFile. Most show, query and close methods get their factory through
 * GetUIViewFactory(ActiveCompanyFile), so changing the active file changes which views those calls
 * see. Showing a view gathers refresh callbacks from open forms that listen for it, logs load
 * timing and hands off to the factory. The close helpers work either on the factory's registered
 * views or on Application.OpenForms, and the async path polls each form until FormClosed fires.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Mapping;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Framework.Presenter
{
    using EventArgs = System.EventArgs;
    using Exception = System.Exception;
    /// <summary>
    /// Holds the per-company-file view factories, the active-file state, the forced-logout flag and
    /// the parent form, and is passed as the presenter into every factory call and every new
    /// context.
    /// </summary>
    public class UIViewPresenter : IUIViewPresenter
    {
        /// <summary>
        /// Set only through SetApplication, which ignores null. GetNewContext and
        /// StartWorkingScreen dereference it, so it must be set before either runs with no company
        /// file open.
        /// </summary>
        private IUIApplication _application;
        private readonly IViewFormLoader _formLoader;
        /// <summary>
        /// Opacity used to hide a modal without closing it. ShowHiddenModals later finds hidden
        /// modals by this same value, so the two constants must stay distinct.
        /// </summary>
        private const int ModalHideOpacity = 0;
        private const int ModalShowOpacity = 1;

        /// <summary>
        /// One entry per AddCompanyFile call, removed by RemoveCompanyFile. The entry whose
        /// IsActive flag is set is what ActiveCompanyFile returns.
        /// </summary>
        private readonly List<CompanyFileUIViewFactoryMapping> _companyFileUIViewList =
            new List<CompanyFileUIViewFactoryMapping>();

        public UIViewPresenter(IViewFormLoader baseViewFormLoader)
        {
            if (baseViewFormLoader == null)
            {
                throw new ArgumentNullException("baseViewFormLoader");
            }

            _formLoader = baseViewFormLoader;
        }

        /// <summary>
        /// Returns the registered factory for the file, matched by Id. With no match, including a
        /// null file, it builds a new factory that is not added to the list, so nothing registered
        /// on it is kept for the next call. The form loader is reattached on every call.
        /// </summary>
        private UIViewFactory GetUIViewFactory(IUICompanyFile companyDb)
        {
            CompanyFileUIViewFactoryMapping companyFileUiViewFactoryMapping = CheckFileUIViewFactoryExist(companyDb);
            UIViewFactory uiViewFactory = companyFileUiViewFactoryMapping != null
                                          ? companyFileUiViewFactoryMapping.UIViewFactory
                                          : new UIViewFactory(companyDb);
            uiViewFactory.SetViewFormLoader(_formLoader);
            return uiViewFactory;
        }

        public int SelectedCommandCentreModule { get; set; }

        public void SetApplication(IUIApplication application)
        {
            if (application == null)
            {
                return;
            }

            _application = application;
        }

        /// <summary>
        /// The getter scans for the first mapping flagged active and returns null when none is, for
        /// example after the active file has been removed.
        /// </summary>
        public IUICompanyFile ActiveCompanyFile
        {
            get
            {
                CompanyFileUIViewFactoryMapping activeFileMapping = _companyFileUIViewList.FirstOrDefault(x => x.IsActive);
                return activeFileMapping == null ? null : activeFileMapping.CompanyFile;
            }
            private set
            {
                // The change test runs before the flags are cleared, because clearing them makes
                // the getter return null. The test uses reference inequality, while the mapping
                // lookup below matches on Id.
                bool changed = ActiveCompanyFile != value;
                _companyFileUIViewList.ForEach(x => x.IsActive = false);
                CompanyFileUIViewFactoryMapping mapping = _companyFileUIViewList.FirstOrDefault(x => x.CompanyFile.Id.Equals(value.Id));
                if (mapping != null)
                {
                    mapping.IsActive = true;
                }

                // A real change resets the forced-logout flag, so a logout request made for the
                // previous file does not carry over to the newly active one.
                if (changed)
                {
                    IsForcedCompanyLogout = false;
                    OnActiveCompanyFileChanged();
                }
            }
        }

        private void OnActiveCompanyFileChanged()
        {
            EventHandler handler = ActiveCompanyFileChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public event EventHandler ActiveCompanyFileChanged;

        /// <summary>
        /// Raises ActiveCompanyFileChanged even though the active file is the same, so listeners
        /// reread licence-dependent state after RefreshLicence.
        /// </summary>
        public void RefreshActiveCompanyFile()
        {
            ActiveCompanyFile.RefreshLicence();
            OnActiveCompanyFileChanged();
        }

        /// <summary>
        /// Returns true when the view may open. If other forms are open, the user is warned and
        /// asked to confirm, and those forms are then closed. Login and ChangePassword are never
        /// closed.
        /// </summary>
        public bool CheckFormCanLoad(UIViewType viewType, string formTitle, IEnumerable<UIViewType> exceptional)
        {
            var exceptions = new List<UIViewType> { UIViewType.Login, UIViewType.ChangePassword };
            if (exceptional != null)
            {
                exceptions.AddRange(exceptional);
            }

            if (HasFormsOpenExceptTypes(exceptions.ToArray()))
            {
                // The list always starts with two types, so a count above two means the caller
                // passed extra exceptions and the "within process" wording is used. For example,
                // exceptional = null leaves {Login, ChangePassword} and picks the plain message.
                string message = exceptions.Count > 2
                                 ? string.Format(Languages.UIViewPresenter_CantOpenWindowWithOthersOpenWithinProcess, formTitle)
                                 : string.Format(Languages.UIViewPresenter_CantOpenWindowWithOthersOpen, formTitle);
                if (MessageBoxAlert.Show(MessageBoxAlertType.Warning, message, MessageBoxAlertButtons.OKCancel) == DialogResult.Cancel)
                {
                    return false;
                }

                // With no caller exceptions, forms of the requested view type are also spared, so
                // confirming does not close an existing instance of the same view.
                if (exceptions.Count == 2)
                    exceptions.Add(viewType);

                if (!CloseAllFormsExceptTypes(exceptions.ToArray()))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Registers a new mapping with a fresh factory and makes the file active at once. The
        /// setter raises ActiveCompanyFileChanged when the active file really changes.
        /// </summary>
        public void AddCompanyFile(IUICompanyFile companyFile)
        {
            if (companyFile == null)
            {
                return;
            }

            _companyFileUIViewList.Add(new CompanyFileUIViewFactoryMapping(companyFile, new UIViewFactory(companyFile)));
            ActiveCompanyFile = companyFile;
            DiagnosticLogger.WriteToDiagnosticsLog("Open CompanyFile", companyFile.Id);
        }

        public void RemoveCompanyFile(IUICompanyFile companyFile)
        {
            if (companyFile != null)
            {
                DiagnosticLogger.WriteToDiagnosticsLog("Close CompanyFile", companyFile.Id);
            }

            // Recorded before removal: once the mapping is gone the getter cannot tell whether the
            // removed file had been active.
            bool changed = ActiveCompanyFile == companyFile;
            CompanyFileUIViewFactoryMapping companyFileUiViewFactoryMapping =
                _companyFileUIViewList.FirstOrDefault(cm => cm.CompanyFile.Equals(companyFile));
            if (companyFileUiViewFactoryMapping != null)
            {
                _companyFileUIViewList.Remove(companyFileUiViewFactoryMapping);
            }

            // If the removed file was active, the getter now returns null, and the first remaining
            // file is promoted. For example, removing active A from [A, B] activates B.
            if (ActiveCompanyFile == null)
            {
                CompanyFileUIViewFactoryMapping uiViewFactoryMapping = _companyFileUIViewList.FirstOrDefault();
                if(uiViewFactoryMapping != null)
                    ActiveCompanyFile = uiViewFactoryMapping.CompanyFile;
            }

            if (companyFile != null)
            {
                companyFile.Cleanup();
            }
            // The setter above already raised the event when it promoted a new file. With no files
            // left, this is the only notification.
            if (changed && ActiveCompanyFile == null)
            {
                OnActiveCompanyFileChanged();
            }
        }

        /// <summary>
        /// Shows the view and then brings the parent window forward from a minimised or background
        /// state. The parent is read once, so the null check and the calls use the same instance.
        /// </summary>
        public void LaunchUIView(UIViewType uiViewType, EntityInfo entityInfo)
        {
            IParentForm parent = ParentForm;
            if (parent != null)
            {
                ShowUIView(uiViewType, entityInfo);
                parent.RestoreWindowState();
                parent.Activate();
                parent.BringToFront();
            }
            else
            {
                ShowUIView(uiViewType, entityInfo);
            }
        }

        /// <summary>
        /// Turns a business-object type into its UI model type, taking the first one if several
        /// map, and leaves it null when entityType is null or has no mapping.
        /// </summary>
        public void LaunchUIView(UIViewType uiViewType, Type entityType, object entityId, EditMode editmode, params object[] parameters)
        {
            IEnumerable<Type> uiModelTypes = entityType == null
                                             ? null
                                             : UIModel.GetUIModelTypeForBusinessObjectType(entityType);
            Type uiModelType = uiModelTypes == null ? null : uiModelTypes.FirstOrDefault();
            EntityInfo ei = new EntityInfo(uiModelType, entityId, editmode, parameters);
            LaunchUIView(uiViewType, ei);
        }

        public void ShowUIView(UIViewType uiViewType, EntityInfo entityInfo)
        {
            ShowUIView(uiViewType, entityInfo, null);
        }

        /// <summary>
        /// Adds the refresh callbacks of every open form (in the active file's factory) that
        /// listens for an indirect open of uiViewType to entityInfo.RefreshMethods. Forms of
        /// excludeUIViewType are skipped so the caller's form is not notified twice when it already
        /// passed its own refresh.
        /// </summary>
        private void AddListeningFormsRefreshReference(UIViewType uiViewType, ref EntityInfo entityInfo, UIViewType? excludeUIViewType)
        {
            var typesListeningOnIndirectOpen = UIViewTypeNotification.GetListeningFormsOnIndirectOpen(uiViewType).ToList();
            if (excludeUIViewType != null)
            {
                typesListeningOnIndirectOpen =
                    typesListeningOnIndirectOpen.Where(a => a != excludeUIViewType.GetValueOrDefault()).ToList();
            }

            // Returns early so that no factory lookup happens when nothing listens for this view
            // type.
            if (!typesListeningOnIndirectOpen.Any())
                return;

            UIViewFactory factory = GetUIViewFactory(ActiveCompanyFile);
            foreach (UIViewType formtype in typesListeningOnIndirectOpen)
            {
                foreach (UIViewFactory.OpenedUIViewInfo formInfo in factory.GetViewInfosOfType(formtype))
                {
                    // A form may return no refresh method; such forms are skipped rather than
                    // adding null to the list.
                    BeginNotificationRefreshMethod refreshMethod = formInfo.Form.GetNotifyForRefreshMethodReference();

                    if (refreshMethod != null)
                    {
                        entityInfo.RefreshMethods.Add(refreshMethod);
                    }
                }
            }
        }

        /// <summary>
        /// Any failure, including one in logging, is rethrown as HuxleyApplicationException with
        /// the view type in its message and the original as inner exception.
        /// </summary>
        public void ShowUIView(UIViewType uiViewType, EntityInfo entityInfo, BeginNotificationRefreshMethod refreshMethod)
        {
            try
            {
                // Any open feedback view is closed first, so this view type has only one instance
                // at a time.
                if (uiViewType == UIViewType.ModernProductFeedback)
                {
                    CloseAllFormsOfType(uiViewType);
                }

                Stopwatch sw = Stopwatch.StartNew();
                try
                {
                    DiagnosticLogger.WriteLoadingForm(uiViewType);

                    IViewForm activeForm = GetActiveForm();
                    UIViewType? excludeuitype = null;
                    if (activeForm != null)
                    {
                        activeForm.SetActiveControl();
                        // The active form's type is excluded only when a refresh callback is
                        // already supplied, either as the argument or inside entityInfo.
                        // entityInfo must therefore be non-null here.
                        if (refreshMethod != null || entityInfo.RefreshMethods.Count > 0)
                        {
                            excludeuitype = activeForm.UIViewType;
                        }
                    }
                    AddListeningFormsRefreshReference(uiViewType, ref entityInfo, excludeuitype);
                    UIViewFactory factory = GetUIViewFactory(ActiveCompanyFile);
                    // A visible modal form anywhere in Application.OpenForms, not only this
                    // factory's forms, sets the factory's modal flag for the new view.
                    bool showModal = AnyFormsLoadedModal();
                    factory.ShowUIView(this, uiViewType, entityInfo, showModal, null, refreshMethod);
                }
                finally
                {
                    sw.Stop();
                    DiagnosticLogger.WriteLoadedForm(sw.Elapsed, uiViewType);
                }
            }
            catch (Exception ex)
            {
                throw new HuxleyApplicationException(string.Format("ShowUIView({0},...,...)", uiViewType), ex);
            }
        }

        /// <summary>
        /// Logs as a modal load but uses a separate seven-argument factory overload with both flags
        /// false and no context or refresh method. No listener callbacks are gathered.
        /// </summary>
        public void OpenUIViewHidden(UIViewType uiViewType, EntityInfo entityInfo)
        {
            var sw = Stopwatch.StartNew();
            try
            {
                DiagnosticLogger.WriteLoadingFormModal(uiViewType);
                GetUIViewFactory(ActiveCompanyFile).ShowUIView(this, uiViewType, entityInfo, false, null, false, null);
            }
            finally
            {
                sw.Stop();
                DiagnosticLogger.WriteLoadedForm(sw.Elapsed, uiViewType);
            }
        }

        public object ShowUIViewDialog(BeginNotificationRefreshMethod refreshMethod, UIViewType uiViewType, EntityInfo entityInfo)
        {
            return ShowUIViewDialog(uiViewType, entityInfo, null, refreshMethod);
        }

        public object ShowUIViewDialog(UIViewType uiViewType, EntityInfo entityInfo)
        {
            return ShowUIViewDialog(uiViewType, entityInfo, null);
        }

        public object ShowUIViewDialog(UIViewType uiViewType, EntityInfo entityInfo, IUIContext context)
        {
            return ShowUIViewDialog(uiViewType, entityInfo, context, null);
        }

        /// <summary>
        /// Every ShowUIViewDialog overload ends here and passes true as the factory's modal flag.
        /// The returned object is whatever the factory returns.
        /// </summary>
        public object ShowUIViewDialog(UIViewType uiViewType, EntityInfo entityInfo, IUIContext context, BeginNotificationRefreshMethod refreshMethod)
        {
            DiagnosticLogger.WriteLoadingFormModal(uiViewType);
            var factory = GetUIViewFactory(ActiveCompanyFile);
            return uiViewType == UIViewType.CompanyPreferences
                ? RefreshAfterPreferences(uiViewType, entityInfo, context, refreshMethod, factory)
                : factory.ShowUIView(this, uiViewType, entityInfo, true, context, refreshMethod);
        }

        /// <summary>
        /// Once the preferences dialog has closed, an open Employees view is reinitialised with an
        /// empty EntityInfo so it reflects any changed preferences.
        /// </summary>
        private object RefreshAfterPreferences(UIViewType uiViewType, EntityInfo entityInfo, IUIContext context, BeginNotificationRefreshMethod refreshMethod, UIViewFactory uiViewFactory)
        {
            var result = uiViewFactory.ShowUIView(this, uiViewType, entityInfo, true, context, refreshMethod);
            // SingleOrDefault expects at most one Employees view and throws if two are registered.
            var openedEmployeesViewInfo = uiViewFactory.GetViewInfosOfType(UIViewType.Employees).SingleOrDefault();
            if (openedEmployeesViewInfo != null)
            {
                openedEmployeesViewInfo.Form.ReinitializeForm(new EntityInfo(), null);
            }

            return result;
        }

        /// <summary>
        /// Uses the file passed in rather than the active one, so a form whose file is no longer
        /// active still unregisters from the factory that opened it.
        /// </summary>
        public void RemoveFromOpenedUIViews(UIViewType uiViewType, EntityInfo eInfo, IUICompanyFile companyDB)
        {
            GetUIViewFactory(companyDB).RemoveFromOpenedUIViews(uiViewType, eInfo);
            DiagnosticLogger.WriteFormClosed(uiViewType);
        }

        public bool ViewListensForChange(Type formType, UINotificationArgs args)
        {
            return UIViewTypeNotification.ViewListensForChange(formType, args);
        }

        public bool HasFormsOpen(UIViewType uiViewType)
        {
            return GetUIViewFactory(ActiveCompanyFile).GetViewInfosOfType(uiViewType).Any();
        }

        public bool HasFormsOpen(params UIViewType[] uiViewTypes)
        {
            return GetUIViewFactory(ActiveCompanyFile).GetViewInfosOfTypes(uiViewTypes).Any();
        }

        /// <summary>
        /// True when at least one registered view of the type has a form whose Visible matches.
        /// Entries without a form are skipped, and no match gives false.
        /// </summary>
        public bool HasFormsOpen(UIViewType uiViewType, bool visible)
        {
            var viewInfosOfType = GetUIViewFactory(ActiveCompanyFile).GetViewInfosOfType(uiViewType);
            var res = false;
            foreach (var viewInfo in viewInfosOfType)
            {
                var form = viewInfo.Form;
                if (form == null) continue;
                if (form.Visible == visible)
                {
                    res = true;
                    break;
                }
            }
            return res;
        }

        private bool AnyFormsLoadedModal()
        {
            return Application.OpenForms.OfType<Form>().Any(frm => frm.Modal && frm.Visible);
        }

        /// <summary>
        /// Uses GetAllViewInfos and tolerates entries with no form. It returns the form's Name only
        /// for IViewForms that are WinForms Forms, otherwise the fixed placeholder text.
        /// </summary>
        public string GetActiveFormName()
        {
            foreach (UIViewFactory.OpenedUIViewInfo opened in GetUIViewFactory(ActiveCompanyFile).GetAllViewInfos().ToList())
            {
                if (opened.Form?.IsActiveForm ?? false)
                {
                    var form = opened.Form as Form;
                    if (form != null)
                    {
                        return form.Name;
                    }
                }
            }
            return "No active form found";
        }
        /// <summary>
        /// Returns the first registered view whose form reports IsActiveForm, or null. ShowUIView
        /// and CreateWaitAnimation rely on the null case.
        /// </summary>
        public IViewForm GetActiveForm()
        {
            foreach (UIViewFactory.OpenedUIViewInfo opened in GetUIViewFactory(ActiveCompanyFile).GetViewInfos().ToList())
            {
                if (opened.Form.IsActiveForm)
                {
                    return opened.Form;
                }
            }

            return null;
        }

        public bool HasFormsOpen()
        {
            return GetUIViewFactory(ActiveCompanyFile).GetViewInfosExceptType(UIViewType.None).Any();
        }

        /// <summary>
        /// Views of UIViewType.None are never counted. Any other open view whose type is not in the
        /// array makes this true.
        /// </summary>
        public bool HasFormsOpenExceptTypes(params UIViewType[] types)
        {
            return GetUIViewFactory(ActiveCompanyFile).GetViewInfosExceptType(UIViewType.None).Any(x => !types.Contains(x.Form.UIViewType));
        }

        public void HideConfirmationMessageOnOpenWindows()
        {
            GetUIViewFactory(ActiveCompanyFile).GetViewInfosExceptType(UIViewType.None).ToList().ForEach(x => x.Form.ShouldHideTheConfirmationMessage());
        }

        public void CloseEntityFormIfOpen(UIViewType viewType, Type entityType, int entityId)
        {
            IViewForm view = GetUIViewFactory(ActiveCompanyFile).GetOpenEntityUIView(viewType, entityType, entityId);
            if (view != null)
            {
                view.ForceClose();
            }
        }

        /// <summary>
        /// Re-shows one already open view of the type and returns false when none qualifies. With
        /// entityId the match uses object.Equals on the boxed values, so int 5 matches int 5 but
        /// not long 5. Without it, the first view is used.
        /// </summary>
        public bool ReactivateFirstFormOfType(UIViewType uiViewType, object entityId = null)
        {
            if (HasFormsOpen(uiViewType))
            {
                var viewInfos = GetUIViewFactory(ActiveCompanyFile).GetViewInfosOfType(uiViewType);
                var formInfo = entityId != null ? viewInfos.FirstOrDefault(a => entityId.Equals(a.EntityInfo.Id)) : viewInfos.ElementAtOrDefault(0);
                if (formInfo == null)
                {
                    return false;
                }
                _formLoader.ReShowView(formInfo.Form);
                return true;
            }
            return false;
        }

        public void CloseAllFormsOfType(UIViewType uiViewType)
        {
            DiagnosticLogger.WriteFormClosing(new[] { uiViewType });
            // ToList takes a snapshot so the loop does not enumerate the factory's collection
            // while ForceClose runs on each form.
            foreach (UIViewFactory.OpenedUIViewInfo openedUIViewInfo in GetUIViewFactory(ActiveCompanyFile).GetViewInfosOfType(uiViewType).ToList())
            {
                openedUIViewInfo.Form.ForceClose();
            }
        }

        /// <summary>
        /// Searches Application.OpenForms instead of a factory, so it can return a form that
        /// belongs to a company file other than the active one.
        /// </summary>
        public IViewForm GetOpenFormOfType(UIViewType viewType)
        {
            return Application.OpenForms.OfType<IViewForm>().FirstOrDefault(f => f.UIViewType == viewType);
        }

        /// <summary>
        /// Closes every open form not in exclude, later entries of OpenForms first, and stops with
        /// false at the first form that does not close in time. After ConfigureAwait(false) the
        /// loop may continue off the UI thread, which is why CloseForm marshals its form calls.
        /// </summary>
        public async Task<bool> CloseAllFormsExcept(params Form[] exclude)
        {
            var openForms = Application
                .OpenForms
                .OfType<Form>()
                .Except(exclude)
                .Reverse()
                .ToList();
            foreach (var openForm in openForms)
            {
                if (!(await CloseForm(openForm).ConfigureAwait(false)))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Makes visible modal forms invisible and disabled without closing them, so their modal
        /// loops keep running until ShowHiddenModals restores them.
        /// </summary>
        public void HideAllModalsExcept(params Form[] exclude)
        {
            var modalForms = Application
                .OpenForms
                .OfType<Form>()
                .Except(exclude)
                .Where(f => f.Visible && f.Modal)
                .ToList();

            foreach (var modal in modalForms)
            {
                modal.InvokeSafe(() =>
                                 {
                                     modal.Opacity = ModalHideOpacity;
                                     modal.Enabled = false;
                                 });
            }
        }

        /// <summary>
        /// Finds hidden modals by opacity alone, so any modal form at that opacity is enabled and
        /// shown, including one not hidden by HideAllModalsExcept.
        /// </summary>
        public void ShowHiddenModals()
        {
            var modalForms = Application
                .OpenForms
                .OfType<Form>()
                .Where(f => f.Opacity == ModalHideOpacity && f.Modal)
                .ToList();

            foreach (var modal in modalForms)
            {
                modal.InvokeSafe(() =>
                                 {
                                     modal.Enabled = true;
                                     modal.Opacity = ModalShowOpacity;
                                 });
            }
        }

        /// <summary>
        /// Polls until FormClosed fires. With retries starting at 10 and the loop running while
        /// retries &gt;= 0, it makes at most 11 passes of about 100 ms each, roughly 1.1 seconds,
        /// before returning false.
        /// </summary>
        private async Task<bool> CloseForm(Form form)
        {
            int retries = 10;
            bool closed = false;
            var closing = false;
            form.FormClosed += (s, e) => closed = true;
            // The window handle is read on the form's UI thread because this method can run on a
            // thread-pool thread after an await.
            IntPtr parent = form.InvokeSafe(f => f.Handle);

            while (closed == false && retries >= 0)
            {
                // Each pass ends any message box owned by the form, since a pending dialog would
                // keep the form from closing.
                var dialogHandle = MessageBoxEx.GetOpenDialog(parent);
                if (dialogHandle != IntPtr.Zero)
                    User32.EndDialog(dialogHandle, DialogResult.None);

                // Don't close the main form
                if (form == ParentForm)
                    return true;

                // The close request is sent once; later passes only dismiss dialogs and wait for
                // FormClosed.
                if (!closing)
                {
                    var viewForm = form as IViewForm;
                    if (viewForm != null)
                    {
                        form.InvokeSafe(f => viewForm.ForceClose());
                    }
                    else
                    {
                        form.InvokeSafe(f => f.Close());
                    }
                    closing = true;
                }

                await Task.Delay(100).ConfigureAwait(false);
                --retries;
            }

            return closed;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "dynamic which its difficult to avoid")]
        public bool CloseAllFormsExceptTypes(UIViewType[] uiViewType)
        {
            DiagnosticLogger.WriteFormClosing(uiViewType);
            UIViewFactory uiFactory = GetUIViewFactory(ActiveCompanyFile);
            foreach (UIViewFactory.OpenedUIViewInfo openedUIViewInfo in uiFactory.GetViewInfosExceptTypes(uiViewType).Reverse().ToList())
            {
                openedUIViewInfo.Form.ForceClose();
            }

            return !uiFactory.GetViewInfosExceptTypes(uiViewType).Any();
        }

        public bool CloseAllFormsExceptType(UIViewType uiViewType)
        {
            return CloseAllFormsExceptTypes(new UIViewType[] { uiViewType });
        }

        /// <summary>
        /// A null file gives null, either inside the loop or after it when the list is empty.
        /// Otherwise the first mapping with an equal Id is returned.
        /// </summary>
        private CompanyFileUIViewFactoryMapping CheckFileUIViewFactoryExist(IUICompanyFile companyFile)
        {
            foreach (CompanyFileUIViewFactoryMapping companyFileUiViewFactoryMapping in _companyFileUIViewList)
            {
                if (companyFile == null)
                {
                    return null;
                }
                if (companyFileUiViewFactoryMapping.CompanyFile.Id == companyFile.Id)
                {
                    return companyFileUiViewFactoryMapping;
                }
            }
            return null;
        }

        public IParentForm ParentForm { get; set; }

        /// <summary>
        /// Builds a fresh context with UIViewType.None on every read, so each access asks the
        /// active file or the application again.
        /// </summary>
        public IUIProductProfile ProductProfile => GetNewContext(UIViewType.None).ProductProfile;

        /// <summary>
        /// Uses the active file's context when a file is open, and otherwise the application's.
        /// Either way the context is linked back to this presenter and to the view type.
        /// </summary>
        public IUIContext GetNewContext(UIViewType viewType)
        {
            if (ActiveCompanyFile != null)
            {
                IUIContext context = ActiveCompanyFile.GetNewContext(viewType);
                context.SetPresenter(this);
                context.SetLinkedView(viewType);
                return context;
            }

            IUIContext applicationContext = _application.GetNewContext(viewType);
            applicationContext.SetPresenter(this);
            applicationContext.SetLinkedView(viewType);
            return applicationContext;
        }

        #region WorkingSceen

        public void SetWorkingScreen(WorkingScreen workingScreenType)
        {
            _formLoader.SetWorkingScreen(workingScreenType, null);
        }

        public void StartWorkingScreen()
        {
            // The working screen shows the application's version description, so SetApplication
            // must have been called first.
            _formLoader.StartWorkingScreen(_application.VersionDescription);
        }

        public void UpdateWorkingScreen(string messageText)
        {
            _formLoader.UpdateWorkingScreen(messageText);
        }

        public void EndWorkingScreen()
        {
            _formLoader.EndWorkingScreen();
        }

        #endregion

        #region WaitAnimation

        /// <summary>
        /// Defaults to the active form, disabling it, fading in and not fading out.
        /// </summary>
        public IWaitAnimation CreateWaitAnimation(string description = "")
        {
            return CreateWaitAnimation(null, true, true, false, description);
        }

        public IWaitAnimation CreateWaitAnimation(bool disableForm, bool useFadeIn, bool useFadeOut, string description = "")
        {
            return CreateWaitAnimation(null, disableForm, useFadeIn, useFadeOut, description);
        }

        public IWaitAnimation CreateWaitAnimation(IViewForm form, bool disableForm, bool useFadeIn, bool useFadeOut, string description = "")
        {
            if (form == null)
            {
                form = GetActiveForm();
            }

            // With no form to attach to, the full working screen starts and null is returned, so
            // callers must handle a null animation.
            if (form == null)
            {
                StartWorkingScreen();
                return null;
            }

            return new WaitAnimation(form, disableForm, useFadeIn, useFadeOut, description);
        }

        /// <summary>
        /// Set by SetForcedCompanyLogout or InvokeForceCompanyLogout, and cleared only when
        /// ActiveCompanyFile changes.
        /// </summary>
        public bool IsForcedCompanyLogout { get; private set; }

        public event ForceCompanyLogoutEventHandler ForceCompanyLogout;

        protected virtual void OnForceCompanyLogoutEventHandler(ForceCompanyLogoutEventHandlerArgs e)
        {
            if (ForceCompanyLogout == null)
            {
                return;
            }

            ForceCompanyLogout(this, e);
        }

        public void SetForcedCompanyLogout()
        {
            IsForcedCompanyLogout = true;
        }

        public void InvokeForceCompanyLogout()
        {
            InvokeForceCompanyLogout(null);
        }

        /// <summary>
        /// Sets the flag before raising the event, so handlers already see IsForcedCompanyLogout as
        /// true. A null file name is passed through as-is.
        /// </summary>
        public void InvokeForceCompanyLogout(string companyFileToOpen)
        {
            IsForcedCompanyLogout = true;
            OnForceCompanyLogoutEventHandler(new ForceCompanyLogoutEventHandlerArgs(companyFileToOpen));
        }

        /// <summary>
        /// Returns a new list holding the forms of the active file's registered views of the type,
        /// so callers can change it without touching the factory.
        /// </summary>
        public List<IViewForm> GetOpenedViewFormsOfType(UIViewType uiViewType)
        {
            var factory = GetUIViewFactory(ActiveCompanyFile);
            var forms = new List<IViewForm>();
            var openedUIViewInfos = factory.GetViewInfosOfType(uiViewType).ToList();
            openedUIViewInfos.ForEach(a => forms.Add(a.Form));
            return forms;
        }

        #endregion
    }
}
