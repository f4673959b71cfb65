/*
 * A user control for entering a license number. Its single-column table shows a title, a
 * description, a multi-line editor and a "How to activate?" hyperlink label. The constructor
 * builds the layout first, then swaps the title and hyperlink text for resource strings, then sets
 * the error icon. The host reads the editor through LicenseNumber and reports problems through
 * SetLicenseNumberError. Any edit clears that error. Clicking the hyperlink raises the
 * activation-requested event for handlers registered with AddActivationRequested.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using Devart.Shell;
using Devart.Shell.Controls;

namespace Activation
{
    internal class ActivationControl : ScalableControl
    {
        /// <summary>
        /// Handler chain for the hyperlink click. It is null while no handler is attached and
        /// changes only through the add and remove methods below.
        /// </summary>
        private EventHandler activationRequested;

        private IContainer components;

        private LabelControl descriptionLabel;

        private LabelControl titleLabel;

        private TableLayoutPanel layoutPanel;

        /// <summary>
        /// The host reaches this memo editor as a TextEdit through LicenseNumber. Its ErrorText
        /// drives the error icon configured in the constructor.
        /// </summary>
        private MemoEdit licenseNumberEdit;

        private LabelControl howToActivateLabel;

        internal TextEdit LicenseNumber
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return licenseNumberEdit;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [CompilerGenerated]
        public void AddActivationRequested(EventHandler value)
        {
            EventHandler eventHandler = activationRequested;
            EventHandler eventHandler2;
            // Compare-exchange loop: if another thread swapped the chain between the read and the
            // exchange, it retries on the new chain so that neither addition is lost.
            do
            {
                eventHandler2 = eventHandler;
                EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
                eventHandler = Interlocked.CompareExchange(ref activationRequested, value2, eventHandler2);
            }
            while ((object)eventHandler != eventHandler2);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [CompilerGenerated]
        public void RemoveActivationRequested(EventHandler value)
        {
            EventHandler eventHandler = activationRequested;
            EventHandler eventHandler2;
            do
            {
                eventHandler2 = eventHandler;
                // Removing a handler that was never added returns the same chain, so the loop ends
                // after one pass with nothing changed.
                EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
                eventHandler = Interlocked.CompareExchange(ref activationRequested, value2, eventHandler2);
            }
            while ((object)eventHandler != eventHandler2);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetLicenseNumberError(string text)
        {
            // Non-empty text shows the editor's error icon with this message;
            // OnLicenseNumberChanged resets it to empty on the next edit.
            LicenseNumber.ErrorText = text;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnLicenseNumberChanged(object sender, EventArgs e)
        {
            // Clears the error on any change so a message about the previous number does not stay
            // after the user edits it.
            LicenseNumber.ErrorText = string.Empty;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnHowToActivateClick(object sender, HyperlinkClickEventArgs e)
        {
            // With no handler attached the click does nothing; otherwise handlers get this control
            // as sender.
            if (activationRequested != null)
            {
                activationRequested(this, EventArgs.Empty);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ActivationControl()
        {
            InitializeComponent();
            // Must run after InitializeComponent because it overwrites label text set there; the
            // description label keeps its designer text.
            LocalizeComponent();
            ((BaseEdit)licenseNumberEdit).ErrorIconAlignment = ErrorIconAlignment.TopLeft;
            // When no image service is available the editor keeps its default error icon.
            if (ServiceManager.Images != null)
            {
                ((BaseEdit)licenseNumberEdit).ErrorIcon = ServiceManager.Images.GetImage(20);
            }
        }

        /// <summary>
        /// The four controls are added in a different order than shown, but their cell coordinates
        /// place them as title, description, editor and hyperlink in rows 0 to 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            descriptionLabel = new global::DevExpress.XtraEditors.LabelControl();
            titleLabel = new global::DevExpress.XtraEditors.LabelControl();
            layoutPanel = new global::System.Windows.Forms.TableLayoutPanel();
            howToActivateLabel = new global::DevExpress.XtraEditors.LabelControl();
            licenseNumberEdit = new global::DevExpress.XtraEditors.MemoEdit();
            layoutPanel.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)(licenseNumberEdit)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(licenseNumberEdit.Properties)).BeginInit();
            base.SuspendLayout();
            descriptionLabel.AllowHtmlString = true;
            ((global::DevExpress.Utils.AppearanceObject)(object)((global::DevExpress.XtraEditors.BaseControl)descriptionLabel).Appearance).Font = new global::System.Drawing.Font("Tahoma", 9.75f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 204);
            descriptionLabel.AutoSizeMode = global::DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            ((global::System.Windows.Forms.Control)(object)descriptionLabel).Location = new global::System.Drawing.Point(0, 29);
            ((global::System.Windows.Forms.Control)(object)descriptionLabel).Margin = new global::System.Windows.Forms.Padding(0, 0, 0, 30);
            ((global::System.Windows.Forms.Control)(object)descriptionLabel).Name = "lbTitle";
            ((global::System.Windows.Forms.Control)(object)descriptionLabel).Size = new global::System.Drawing.Size(295, 32);
            ((global::System.Windows.Forms.Control)(object)descriptionLabel).TabIndex = 0;
            ((global::System.Windows.Forms.Control)(object)descriptionLabel).Text = "To finish the activation enter your license number in the box below.";
            ((global::DevExpress.Utils.AppearanceObject)(object)((global::DevExpress.XtraEditors.BaseControl)titleLabel).Appearance).Font = new global::System.Drawing.Font("Tahoma", 15.75f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 204);
            ((global::System.Windows.Forms.Control)(object)titleLabel).Location = new global::System.Drawing.Point(0, 0);
            ((global::System.Windows.Forms.Control)(object)titleLabel).Margin = new global::System.Windows.Forms.Padding(0, 0, 0, 4);
            ((global::System.Windows.Forms.Control)(object)titleLabel).Name = "lTitle";
            ((global::System.Windows.Forms.Control)(object)titleLabel).Size = new global::System.Drawing.Size(232, 25);
            ((global::System.Windows.Forms.Control)(object)titleLabel).TabIndex = 1;
            ((global::System.Windows.Forms.Control)(object)titleLabel).Text = "sytaTor Studio for MySQL Activation";
            layoutPanel.AutoSize = true;
            layoutPanel.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            layoutPanel.ColumnCount = 1;
            layoutPanel.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 100f));
            layoutPanel.Controls.Add(howToActivateLabel, 0, 3);
            layoutPanel.Controls.Add(titleLabel, 0, 0);
            layoutPanel.Controls.Add(descriptionLabel, 0, 1);
            layoutPanel.Controls.Add(licenseNumberEdit, 0, 2);
            layoutPanel.Dock = global::System.Windows.Forms.DockStyle.Top;
            layoutPanel.Location = new global::System.Drawing.Point(0, 0);
            layoutPanel.Name = "tlpMail";
            layoutPanel.RowCount = 4;
            layoutPanel.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            layoutPanel.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            layoutPanel.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            layoutPanel.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            layoutPanel.Size = new global::System.Drawing.Size(328, 217);
            layoutPanel.TabIndex = 2;
            howToActivateLabel.AllowHtmlString = true;
            ((global::DevExpress.Utils.AppearanceObject)(object)((global::DevExpress.XtraEditors.BaseControl)howToActivateLabel).Appearance).Font = new global::System.Drawing.Font("Tahoma", 9.75f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 204);
            ((global::System.Windows.Forms.Control)(object)howToActivateLabel).Cursor = global::System.Windows.Forms.Cursors.Hand;
            ((global::System.Windows.Forms.Control)(object)howToActivateLabel).Location = new global::System.Drawing.Point(0, 185);
            ((global::System.Windows.Forms.Control)(object)howToActivateLabel).Margin = new global::System.Windows.Forms.Padding(0, 8, 0, 16);
            ((global::System.Windows.Forms.Control)(object)howToActivateLabel).Name = "lbHowToActivate";
            ((global::System.Windows.Forms.Control)(object)howToActivateLabel).Size = new global::System.Drawing.Size(94, 16);
            ((global::System.Windows.Forms.Control)(object)howToActivateLabel).TabIndex = 3;
            ((global::System.Windows.Forms.Control)(object)howToActivateLabel).Text = "How to activate?";
            howToActivateLabel.HyperlinkClick += new global::DevExpress.Utils.HyperlinkClickEventHandler(OnHowToActivateClick);
            ((global::System.Windows.Forms.Control)(object)licenseNumberEdit).Dock = global::System.Windows.Forms.DockStyle.Fill;
            ((global::System.Windows.Forms.Control)(object)licenseNumberEdit).Location = new global::System.Drawing.Point(0, 91);
            ((global::System.Windows.Forms.Control)(object)licenseNumberEdit).Margin = new global::System.Windows.Forms.Padding(0);
            ((global::System.Windows.Forms.Control)(object)licenseNumberEdit).Name = "meLicenseNumber";
            ((global::DevExpress.XtraEditors.Repository.RepositoryItem)licenseNumberEdit.Properties).Appearance.Font = new global::System.Drawing.Font("Tahoma", 8.25f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 204);
            ((global::DevExpress.XtraEditors.Repository.RepositoryItem)licenseNumberEdit.Properties).Appearance.Options.UseFont = true;
            ((global::DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit)licenseNumberEdit.Properties).ScrollBars = global::System.Windows.Forms.ScrollBars.None;
            ((global::System.Windows.Forms.Control)(object)licenseNumberEdit).Size = new global::System.Drawing.Size(328, 86);
            ((global::System.Windows.Forms.Control)(object)licenseNumberEdit).TabIndex = 2;
            ((global::DevExpress.XtraEditors.TextEdit)licenseNumberEdit).UseOptimizedRendering = true;
            licenseNumberEdit.EditValueChanged += new global::System.EventHandler(OnLicenseNumberChanged);
            base.Controls.Add(layoutPanel);
            base.Name = "ActivationControl";
            base.Size = new global::System.Drawing.Size(328, 231);
            layoutPanel.ResumeLayout(false);
            layoutPanel.PerformLayout();
            ((global::System.ComponentModel.ISupportInitialize)(licenseNumberEdit.Properties)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(licenseNumberEdit)).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Only the title and hyperlink labels take their text from resources.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LocalizeComponent()
        {
            titleLabel.Text = Devart.SytaTor.TrialRes.ActivationControl_lbTitle_Text;
            howToActivateLabel.Text = Devart.SytaTor.TrialRes.ActivationControl_lbHowToActivate_Text;
        }
    }
}
