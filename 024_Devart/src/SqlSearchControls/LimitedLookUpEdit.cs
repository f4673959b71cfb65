/*
 * Lookup editor whose drop-down list is capped at a maximum row count and sized to fit its
 * filtered rows. Its editor class info registers the limited repository item as its properties
 * type, and the data adapter that item creates holds the cap. The editor also creates the limited
 * popup form. A button press first accepts or parses the current value and then performs the
 * click. Popup values offered while focus is gained or lost are ignored, and the Home and End keys
 * never reach the base handler.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.ViewInfo;
using Devart.SytaTor.SqlSearch;

namespace SqlSearchControls
{
    internal class LimitedLookUpEdit : LookUpEdit
    {
        public LimitedLookUpEdit()
        {
            this.AutoPopup = false;
            this.AllowPopupOnButtonPress = true;
        }
        
        protected override bool ProcessNewValueCore(bool acceptNewValue, string text)
        {
            // If the typed text matches a row's display value and the current value is a different
            // SuggestInfo, that row becomes the value and base processing is skipped; in every
            // other case, including a current value that is not a SuggestInfo, the base handles
            // the text.
            SuggestInfo suggestInfo = base.Properties.GetDataSourceRowByDisplayValue(text) as SuggestInfo;
            if (suggestInfo != null)
            {
                SuggestInfo suggestInfo2 = this.EditValue as SuggestInfo;
                if (suggestInfo2 != null && !(suggestInfo.Value == suggestInfo2.Value))
                {
                    this.EditValue = suggestInfo;
                    return true;
                }
            }
            return base.ProcessNewValueCore(acceptNewValue, text);
        }
        /// <summary>
        /// Gets a value indicating whether or not the drop-down window can be shown.
        /// </summary>
        /// 
        /// <returns>
        /// True, if the drop-down window can be shown; otherwise, false.
        /// </returns>
        protected override bool CanShowPopup
        {
            get
            {
                // With the text editor hidden, the popup never opens.
                if (this.Properties.TextEditStyle == TextEditStyles.HideTextEditor)
                {
                    return false;
                }
                // The canShowPopup flag only counts when AllowPopupOnButtonPress is false;
                // OnPressButton clears it around its click.
                if (!this.AllowPopupOnButtonPress)
                {
                    return base.CanShowPopup && this.canShowPopup;
                }
                return base.CanShowPopup;
            }
        }
        public bool AutoPopup { get => this.autoPopup; set => this.autoPopup = value; }
        public bool AllowPopupOnButtonPress { get => this.allowPopupOnButtonPress; set => this.allowPopupOnButtonPress = value; }
        public int MaxRowCount
        {
            // This relies on Properties being the limited repository item that editorClassInfo
            // registers; with any other type the as-cast gives null and the access throws.
            get => (base.Properties as LimitedRepositoryItemLookUpEdit).MaxRowCount;
            set => (base.Properties as LimitedRepositoryItemLookUpEdit).MaxRowCount = value;
        }
        protected override EditorClassInfo EditorClassInfo => editorClassInfo;
        protected override PopupBaseForm CreatePopupForm()
        {
            return new LimitedPopupLookUpEditForm(this);
        }
        protected override void ProcessText(KeyPressHelper keyPressHelper, bool isClipboardData, char ch, bool changedFromPopup)
        {
            // A backspace is never passed on as a change that came from the popup.
            base.ProcessText(keyPressHelper, isClipboardData, ch, !(ch == '\b') && changedFromPopup);
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            Keys keyCode = e.KeyCode;
            // Home and End return here before the base handler runs, so it never sees them.
            if (keyCode == Keys.End || keyCode == Keys.Home)
            {
                return;
            }
            base.OnKeyDown(e);
        }
        /// <summary>
        /// The empty body keeps the base class's click handling from running.
        /// </summary>
        protected override void OnClickButton(EditorButtonObjectInfoArgs e)
        {
        }
        protected override void OnPressButton(EditorButtonObjectInfoArgs e)
        {
            // With the popup open, its auto-search value is processed; otherwise the typed text is
            // parsed into the edit value before the click.
            if (base.IsPopupOpen)
            {
                this.ProcessPopupAutoSearchValue(false);
            }
            else
            {
                base.ParseEditorValue();
            }
            // Clearing the flag around PerformClick stops the click from opening the popup when
            // AllowPopupOnButtonPress is false; the flag is then set back.
            this.canShowPopup = false;
            base.PerformClick(e.Button);
            this.canShowPopup = true;
        }
        protected override void AcceptPopupValue(object value)
        {
            if (!this.suppressAcceptPopupValue)
            {
                base.AcceptPopupValue(value);
            }
        }
        protected override void OnLostFocus(EventArgs e)
        {
            // The suppression flag wraps the base focus handler, so any popup value it would
            // accept is dropped; OnGotFocus does the same.
            this.suppressAcceptPopupValue = true;
            base.OnLostFocus(e);
            this.suppressAcceptPopupValue = false;
        }
        protected override void OnGotFocus(EventArgs e)
        {
            this.suppressAcceptPopupValue = true;
            base.OnGotFocus(e);
            this.suppressAcceptPopupValue = false;
        }
        private bool suppressAcceptPopupValue;
        private bool autoPopup;
        private bool allowPopupOnButtonPress;
        private bool canShowPopup = true;

        /// <summary>
        /// Registers this editor under the limited repository item type, with the standard lookup
        /// view info and a button-edit painter.
        /// </summary>
        private static readonly EditorClassInfo editorClassInfo = new EditorClassInfo("LimitedRepositoryItemLookUpEdit", typeof(LookUpEdit), typeof(LimitedRepositoryItemLookUpEdit), typeof(LookUpEditViewInfo), new ButtonEditPainter(), false);
    }
}
