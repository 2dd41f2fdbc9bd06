/*
 * Opens, reuses and tracks view forms on behalf of presenters. Show takes one of two paths. In the
 * modal path it builds a form with GetForm, runs it as a dialog, tracks it only while the dialog
 * is open, and then disposes it. In the non-modal path it first asks CheckUIViewOpened for an
 * existing form to reinitialise; if none is found, it builds one and tracks it after it is shown.
 * GetMapping supplies each view's mapping and enforces role permissions, so both creating and
 * finding forms can throw a security exception. The opened-view list is shared state that the
 * query methods read and that RemoveFromOpenedUIViews prunes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.UI.API.Base;
using System.Windows.Forms;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.Framework.Mapping;
using System.Diagnostics;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Framework.Presenter
{
    using Exception = System.Exception;
    public class UIViewFactory
    {
        /// <summary>
        /// Passed to every form's InitializeForm and used by GetMapping for the current user's
        /// roles. When it is null, permission checks are skipped.
        /// </summary>
        private readonly IUICompanyFile _companyDb;
        /// <summary>
        /// Pairs each tracked form with the entity it shows. The query methods return lazy LINQ
        /// views over this live list, so enumerating one while the list changes throws
        /// InvalidOperationException.
        /// </summary>
        private readonly List<OpenedUIViewInfo> _openedUIViewInfo;
        /// <summary>
        /// Stays null until SetViewFormLoader is called, and GetForm uses it without a check. The
        /// loader must therefore be set before any form is created or shown.
        /// </summary>
        private IViewFormLoader _formLoader;

        public UIViewFactory(IUICompanyFile companyFile)
        {
            this._companyDb = companyFile;
            _openedUIViewInfo = new List<OpenedUIViewInfo>();
        }

        /// <summary>
        /// Registers a form opened by a derived class. It does not check for duplicates, so the
        /// same form can be tracked twice.
        /// </summary>
        protected void AddOpenedUIViewInfo(OpenedUIViewInfo uiInfo)
        {
            _openedUIViewInfo.Add(uiInfo);
        }

        public object ShowUIView(IUIViewPresenter presenter, UIViewType viewType, EntityInfo eInfo,
                                 bool showDialog, IUIContext context, bool visible)
        {
            return ShowUIView(presenter, viewType, eInfo, showDialog, context, visible, null);
        }

        public object ShowUIView(IUIViewPresenter presenter, UIViewType viewType, EntityInfo eInfo,
                                 bool showDialog, IUIContext context, bool visible,
                                 BeginNotificationRefreshMethod refreshMethod)
        {
            return Show(presenter, viewType, showDialog, eInfo, context, visible, refreshMethod);
        }

        public object ShowUIView(IUIViewPresenter presenter, UIViewType viewType, EntityInfo eInfo, bool showDialog, IUIContext context)
        {
            return ShowUIView(presenter, viewType, eInfo, showDialog, context, null);
        }

        /// <summary>
        /// Overloads without a visible argument always show the form visible.
        /// </summary>
        public object ShowUIView(IUIViewPresenter presenter, UIViewType viewType, EntityInfo eInfo,
        bool showDialog, IUIContext context, BeginNotificationRefreshMethod refreshMethod)
        {
            return Show(presenter, viewType, showDialog, eInfo, context, true, refreshMethod);
        }

        /// <summary>
        /// Returns the dialog result only on the modal path; the non-modal path always returns
        /// null. A null presenter returns null before the cursor is touched.
        /// </summary>
        private object Show(IUIViewPresenter presenter, UIViewType viewType, bool showDialog,
            EntityInfo eInfo, IUIContext context, bool visible, BeginNotificationRefreshMethod refreshMethod)
        {
            if (presenter == null)
            {
                return null;
            }

            var parentForm = presenter.ParentForm;
            if (parentForm != null)
            {
                // The wait cursor is reset in the finally block, so it is restored on every exit,
                // including thrown exceptions.
                parentForm.Cursor = Cursors.WaitCursor;
            }
            object returnValue = null;
            try
            {
                if (showDialog)
                {
                    var openForm = GetForm(viewType, eInfo, presenter, true, refreshMethod);
                    if (openForm != null)
                    {
                        // The dialog is tracked while it runs, so CheckUIViewOpened and the query
                        // methods can see it during that time.
                        var dialogInfo = new OpenedUIViewInfo(openForm, eInfo);
                        _openedUIViewInfo.Add(dialogInfo);
                        try
                        {
                            // An ObjectDisposedException raised while the dialog runs is
                            // swallowed. returnValue then stays null.
                            returnValue = _formLoader.ShowViewAsDialog(openForm, parentForm);
                        }
                        catch (ObjectDisposedException)
                        {
                        }
                        finally
                        {
                            // Runs whether the dialog closes normally or throws, so a modal form
                            // never stays in the list or undisposed.
                            _openedUIViewInfo.Remove(dialogInfo);
                            openForm.Dispose();
                        }
                    }
                }
                else
                {
                    var openForm = CheckUIViewOpened(viewType, eInfo);
                    if (openForm != null)
                    {
                        // An existing form is reused with the new entity and refresh method
                        // instead of opening a second copy of the view.
                        openForm.ReinitializeForm(eInfo, refreshMethod);
                        _formLoader.ReShowView(openForm);
                    }
                    else
                    {
                        openForm = GetForm(viewType, eInfo, presenter, false, refreshMethod);

                        if (openForm != null)
                        {
                            try
                            {
                                // Tracking is added only after ShowView returns. A show that
                                // throws therefore leaves nothing in the list.
                                _formLoader.ShowView(openForm, parentForm, visible, presenter.ActiveCompanyFile);
                            }
                            catch (NullReferenceException ex)
                            {
                                string message;
                                // The details are built inside their own try block, so a failure
                                // while reading stack frames still yields a message and the
                                // NullReferenceException below is still raised.
                                try
                                {
                                    // Include the details of the exception and the source code line number it belongs to
                                    StackFrame[] frames = ExceptionStackFrameHelper.GetInnerMostFrames(new StackTrace(ex, true), 3);

                                    message = "Uncaught null reference exception in UIViewFactory.Show. " +
                                              string.Format("ViewType: {0} ", viewType) +
                                              string.Format("openform.UIViewType: {0} ", openForm?.UIViewType) +
                                              string.Format("openForm.HasBeenInitialised: {0} ", openForm?.HasBeenInitialised) +
                                              string.Format("parentForm: {0} ", parentForm?.GetType()) +
                                              "Source Info :";

                                    foreach (var frame in frames)
                                    {
                                        message += "File: " + frame.GetFileName() + " " + string.Format("Line Number: {0}", frame.GetFileLineNumber());
                                    }
                                }
                                catch (Exception e)
                                {
                                    message = "Could not get error details " + e.Message;
                                }

                                // The form is disposed before a new NullReferenceException
                                // carrying the built message is thrown. The caught exception is
                                // not attached as its inner exception.
                                openForm.Dispose();
                                throw new NullReferenceException(message);
                            }

                            _openedUIViewInfo.Add(new OpenedUIViewInfo(openForm, eInfo));
                        }
                    }
                }
            }
            finally
            {

                if (parentForm != null)
                {
                    parentForm.Cursor = Cursors.Default;
                }
            }
            return returnValue;
        }

        private IViewForm GetForm(UIViewType viewType, EntityInfo eInfo,
            IUIViewPresenter presenter, bool showAsModal, BeginNotificationRefreshMethod refreshMethod)
        {
            // With silent set to true, an unmapped view type returns null quietly rather than
            // showing a message box. A permission failure still throws.
            UIViewMapping viewMapping = GetMapping(viewType, true);
            if (viewMapping == null)
            {
                return null;
            }

            var openForm = _formLoader.GetNewView(showAsModal);
            if (openForm == null)
            {
                // A loader that returns no form is reported as a generic Exception rather than a
                // null result.
                throw new Exception("Unable to create an instance of a form to display.");
            }
            if (presenter != null)
            {
                if (showAsModal == false)
                {
                    if (presenter.ParentForm != null)
                    {
                        // Only non-modal forms become MDI children. The "as" cast gives null when
                        // ParentForm is not a Form.
                        openForm.MdiParent = presenter.ParentForm as Form;
                    }
                }
            }
            try
            {
                openForm.InitializeForm(viewType, presenter,
                    viewMapping.DisplayContainer.ToString(), this._companyDb, eInfo, showAsModal, refreshMethod);
            }
            catch (Exception ex)
            {
                openForm.Dispose();
                IUIProductProfile profile = presenter.ProductProfile;
                // Anything that needs to be done before the exception rethrow happens here
                bool shouldThrow = _formLoader.HandleInitialisationException(ex, profile);
                if (shouldThrow)
                {
                    // A bare throw keeps the original stack trace of the initialisation exception.
                    throw;
                }
                return null;
            }
            // A form that reports it was not initialised is disposed and returned as null, so the
            // caller neither shows it nor tracks it.
            if (openForm.HasBeenInitialised)
                return openForm;
            openForm.Dispose();
            return null;
        }

        /// <summary>
        /// Uses CheckUIViewOpened, so for a single-instance view this check also replaces the
        /// stored entity info of the matched form.
        /// </summary>
        public bool IsFormOpenWithThisEntity(UIViewType viewType, EntityInfo eInfo)
        {
            return CheckUIViewOpened(viewType, eInfo) != null;
        }

        public IEnumerable<OpenedUIViewInfo> GetViewInfos()
        {
            // Information views are left out here and in GetViewInfosExceptType and
            // GetViewInfosExceptTypes, but they are included by GetAllViewInfos and the
            // type-filtered queries.
            return _openedUIViewInfo.Where(s => s.Form.UIViewType != UIViewType.Information);
        }

        public IEnumerable<OpenedUIViewInfo> GetAllViewInfos()
        {
            // The read-only wrapper still reflects later adds and removes to the list.
            return _openedUIViewInfo.AsReadOnly();
        }

        public IEnumerable<OpenedUIViewInfo> GetViewInfosOfType(UIViewType type)
        {
            return _openedUIViewInfo.Where(s => s.Form.UIViewType == type);
        }

        public IEnumerable<OpenedUIViewInfo> GetViewInfosOfTypes(UIViewType[] types)
        {
            return _openedUIViewInfo.Where(s => types.Contains(s.Form.UIViewType));
        }

        public IEnumerable<OpenedUIViewInfo> GetViewInfosExceptType(UIViewType type)
        {
            return
                _openedUIViewInfo.Where(
                    s =>
                    s.Form.UIViewType != type && s.Form.UIViewType != UIViewType.Information);
        }

        public IViewForm GetOpenEntityUIView(UIViewType viewType, Type entityType, int entityId)
        {
            // Searches a snapshot of the non-Information views. It returns the first form whose
            // view type, entity type and integer id all match.
            List<OpenedUIViewInfo> viewInfos = this.GetViewInfos().ToList();

            for (int i = 0; i < viewInfos.Count; i++)
            {
                OpenedUIViewInfo info = viewInfos[i];
                if (info.Form.UIViewType == viewType)
                {
                    // check for entity ID
                    if (info.EntityInfo.EntityType == entityType)
                    {
                        if ((int) info.EntityInfo.Id == entityId)
                        {
                            return info.Form;
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// For single-instance mappings, the first tracked form of the type is returned whatever
        /// its entity. Otherwise, a null incoming Id matches the first form of the type that also
        /// has a null Id, because forms with an Id are skipped. A non-null Id needs the same entity
        /// type and equal ToString output on both sides; for example, ids 42 and "42" both print as
        /// "42" and so match. Returns null when the type has no mapping.
        /// </summary>
        public IViewForm CheckUIViewOpened(UIViewType viewType, EntityInfo entityInfo)
        {
            IViewForm returnValue = null;
            UIViewMapping viewMapping = GetMapping(viewType, true);
            // In Add mode, a mapping with CheckInstanceForNew false never reuses a form, so every
            // new entity gets its own form.
            if (entityInfo.Mode == EditMode.Add && viewMapping != null && viewMapping.CheckInstanceForNew == false)
            {
                return returnValue;
            }
            if (viewMapping == null)
            {
                return null;
            }


            for (int i = 0; i < _openedUIViewInfo.Count; i++)
            {
                OpenedUIViewInfo info = _openedUIViewInfo[i];
                if (viewMapping.SingleInstanceOnly && info.Form.UIViewType == viewType)
                {
                    returnValue = info.Form;
                    if (returnValue != null)
                    {
                        // The tracked entry is replaced so that its entity info follows the entity
                        // the reused form is about to be reinitialised with.
                        _openedUIViewInfo[i] = new OpenedUIViewInfo(returnValue, entityInfo);
                    }
                    break;
                }
                else
                {
                    if (info.Form.UIViewType == viewType && info.EntityInfo.Id != null &&
                        entityInfo.Id == null)
                    {
                        continue;
                    }
                }


                if (info.Form.UIViewType == viewType && entityInfo.Id == null)
                {
                    returnValue = info.Form;
                    break;
                }

                // check for entity IDs
                if (info.Form.UIViewType == viewType
                    && info.EntityInfo.EntityType == entityInfo.EntityType 
                    && entityInfo.Id != null
                    && info.EntityInfo.Id != null
                    && entityInfo.Id.ToString() == info.EntityInfo.Id.ToString())
                {
                    returnValue = info.Form;
                    break;
                }
                    
            }
            return returnValue;
        }

        /// <summary>
        /// Removes at most one entry, the first match. Returning right after Remove avoids
        /// continuing a foreach over a list that has just changed. The direct comparison matches
        /// two null ids. The ToString comparison matches non-null ids whose string forms are equal.
        /// Nothing happens when no entry matches.
        /// </summary>
        public void RemoveFromOpenedUIViews(UIViewType viewType, EntityInfo eInfo)
        {
            foreach (OpenedUIViewInfo info in _openedUIViewInfo)
            {
                if (info.Form.UIViewType == viewType)
                {
                    if (eInfo.Id == info.EntityInfo.Id)
                    {
                        _openedUIViewInfo.Remove(info);
                        return;
                    }
                    else if (eInfo.Id == null && info.EntityInfo.Id != null)
                    {
                        continue;
                    }
                    else if (eInfo.Id != null && info.EntityInfo.Id == null)
                    {
                        continue;
                    }
                    else if(eInfo.Id.ToString() == info.EntityInfo.Id.ToString())
                    {
                        _openedUIViewInfo.Remove(info);
                        return;
                    }
                }
            }
        }

        private UIViewMapping GetMapping(UIViewType viewType, bool silent)
        {
            UIViewMapping viewMapping = UIView.GetViewType(viewType);
            if (viewMapping != null)
            {
                // Permissions are checked only when the mapping lists any and a company file
                // exists. The user needs just one of the listed roles.
                if (viewMapping.ACLPermissionRequired.Count > 0 && this._companyDb != null
                    && viewMapping.IsUserInAnyRole(this._companyDb.CurrentUser) == false)
                {
                    throw new HuxleySecurityException(ExceptionCodes.UserPermissionInsufficient
                                                      , "The user ({0}) does not have any of the required permissions: {1}"
                                                      , new object[] { this._companyDb.CurrentUser.UserName, viewMapping.PermissionListString });
                }
            }
            else
            {
                if (silent == true)
                {
                    return null;
                }
                // Reached only when silent is false, which no caller in this class passes. After
                // the message box, null is still returned.
                MessageBox.Show(
                    String.Format("Unable to instantiate the Controller for the container of type: {0}. YOU PROBABLY NEED TO ADD AN ENTRY TO THE Huxley.UI.Framework.UIViewFactory::PopulateUIViewMappings method?",
                    viewType.ToString()));
            }
            return viewMapping;
        }

        /// <summary>
        /// An immutable pair of a form and its entity. To change the entity, the whole entry is
        /// replaced, as CheckUIViewOpened does.
        /// </summary>
        public class OpenedUIViewInfo
        {
            private IViewForm _form;
            private EntityInfo _entityInfo;

            public OpenedUIViewInfo(IViewForm form, EntityInfo eInfo)
            {
                _form = form;
                _entityInfo = eInfo;
            }

            public IViewForm Form
            {
                get { return _form; }
            }

            public EntityInfo EntityInfo
            {
                get { return _entityInfo; }
            }
        }

        /// <summary>
        /// A null loader throws ArgumentException, and passing the current loader again does
        /// nothing. Swapping loaders leaves already-tracked forms in the list unchanged.
        /// </summary>
        public void SetViewFormLoader(IViewFormLoader formLoader)
        {
            if (formLoader == null)
            {
                throw new ArgumentException("You must provide a formLoader");
            }

            if (formLoader == _formLoader)
            {
                return;
            }

            _formLoader = formLoader;
        }

        /// <summary>
        /// Leaves out Information views as well as every type in the given array.
        /// </summary>
        public IEnumerable<OpenedUIViewInfo> GetViewInfosExceptTypes(UIViewType[] uiViewType)
        {
            return _openedUIViewInfo
                .Where(info => info.Form.UIViewType != UIViewType.Information &&
                               !uiViewType.Contains(info.Form.UIViewType));
        }
    }
}
