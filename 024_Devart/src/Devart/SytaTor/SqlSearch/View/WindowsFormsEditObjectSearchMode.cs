/*
 * Provides a popup editor that holds two pages, object types and tables, in one popup container
 * and shows one of them at a time as ChangeTypeView selects. Before the popup opens,
 * QueryAllowPopup listeners and the current page's IsAllowed can veto it; otherwise the page is
 * refreshed. A page's OK or Cancel event closes or cancels the popup. On close,
 * HandleQueryResultValue commits the page and takes its DisplayText as the editor value.
 */
using System;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Devart.Windows.Forms;
using Devart.Shell.Common.Utils;
using System.Windows.Forms;
using System.Drawing;
using Devart.SytaTor.SqlSearch.View;
using Devart.SytaTor;
using Devart.Shell;

namespace Devart.SytaTor.SqlSearch.View
{
    /// <summary>
    /// A popup editor that selects the object types or the tables to search in.
    /// </summary>
     internal class WindowsFormsEditObjectSearchMode : PopupContainerEdit
    {
        /// <summary>
        /// Page shown in the popup. It is null until ChangeTypeView is called, and
        /// HandleQueryPopup, HandleQueryResultValue and CurrentDisplayText read it without a check.
        /// </summary>
        private global::Devart.SytaTor.SqlSearch.View.TypeViewBase currentView;

        private readonly ObjectsTypeView typesView;
        private readonly TablesView tablesView;

        /// <summary>
        /// initializes a new instance of the <see cref="WindowsFormsEditObjectSearchMode"/> class.
        /// </summary>
        public WindowsFormsEditObjectSearchMode()
        {
            Margin = Paddings.DefaultMargin;
            Anchor = AnchorStyles.Left | AnchorStyles.Right;

            // Object Types view 
            ObjectsTypeView objectsTypeView = new ObjectsTypeView();
            objectsTypeView.Dock = DockStyle.Fill;
            objectsTypeView.Visible = false;

            typesView = objectsTypeView;
            // Subscribes through the property, which reads typesView, so the assignment above must
            // come first.
            ObjectsTypeView.CloseRequested += new EventHandler<global::Devart.Shell.EventArgs<bool>>(OnEditorLeave);

            // Tables view 
            TablesView searchResultsTablesView = new TablesView();
            searchResultsTablesView.Dock = DockStyle.Fill;
            searchResultsTablesView.Visible = false;

            tablesView = searchResultsTablesView;
            TablesView.DialogResult += new EventHandler<global::Devart.Shell.EventArgs<bool>>(OnEditorLeave);

            // Both pages live in the same popup container, and ChangeTypeView toggles which one is
            // visible.
            this.Properties.PopupControl = new PopupContainerControl();
            this.Properties.PopupControl.Controls.Add(this.ObjectsTypeView);
            this.Properties.PopupControl.Controls.Add(this.TablesView);
            this.Properties.PopupFormMinSize = new Size(WinUtils.Scale(230), WinUtils.Scale(350));
            // The popup shows no close button of its own; the pages' OK and Cancel buttons raise
            // the close.
            this.Properties.ShowPopupCloseButton = false;
            this.QueryResultValue += new QueryResultValueEventHandler(HandleQueryResultValue);
            this.QueryPopUp += new CancelEventHandler(HandleQueryPopup);
            this.CustomDisplayText += new CustomDisplayTextEventHandler(HandleCustomDisplayText);
        }

        public event EventHandler<global::Devart.Shell.ResultEventArgs<bool>> QueryAllowPopup;

        internal ObjectsTypeView ObjectsTypeView
        {
            get { return typesView; }
        }
        internal TablesView TablesView
        {
            get { return tablesView; }
        }

        public string CurrentDisplayText
        {
            get { return this.currentView.DisplayText; }
        }

        public void ChangeTypeView(ObjectSearchMode objectSearchMode)
        {
            if (currentView != null)
                currentView.Visible = false;
            
            // Every mode other than TablesOnly shows the object types page.
            currentView = objectSearchMode != ObjectSearchMode.TablesOnly? ObjectsTypeView as TypeViewBase :  TablesView as TypeViewBase;
            currentView.Visible = true;
        }

        private void OnEditorLeave(object sender, global::Devart.Shell.EventArgs<bool> e)
        {
            // ClosePopup accepts the edited value, while CancelPopup discards it.
            if (e.Value)
                ClosePopup();
            else
                CancelPopup();
        }

        private void HandleCustomDisplayText(object sender, DevExpress.XtraEditors.Controls.CustomDisplayTextEventArgs e)
        {
            // A null editor value shows the placeholder text from the resources.
            if (e.Value == null)
                e.DisplayText = global::Devart.SytaTor.CommonServicesSR.SqlSearchObjectTypesString;
        }

        private void HandleQueryPopup(object sender, CancelEventArgs e)
        {
            // The popup opens only if the listeners allow it and the current page reports
            // IsAllowed; the page is refreshed from its model just before it is shown.
            if (BeforePopup() && currentView.IsAllowed)
                currentView.UpdateControls();
            else
                e.Cancel = true;
        }

        protected bool BeforePopup()
        {
            // When there are listeners, the Result left in the shared args after all handlers run
            // decides; when there are none, the popup is allowed.
            if (QueryAllowPopup != null)
            {
                global::Devart.Shell.ResultEventArgs<bool> wd = new global::Devart.Shell.ResultEventArgs<bool>();
                QueryAllowPopup(this, wd);
                return wd.Result;
            }
            return true;
        }

        private void HandleQueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            // OnLeave commits the page's pending changes first, so DisplayText already reflects
            // them.
            currentView.OnLeave();
            e.Value = currentView.DisplayText;
        }
    }
}
