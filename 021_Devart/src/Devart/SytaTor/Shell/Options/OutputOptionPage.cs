/*
 * Shows and edits four output and logging settings on an options page. They come from two option
 * groups: "Document" holds the SQL-log flag and "Shell" holds the other three. LoadToControls must
 * run first, because it opens edit sessions on both groups and copies their values into the check
 * boxes. ApplyChanges then writes the check boxes back and closes both sessions with a commit,
 * while DiscardChanges closes them without one. Captions and label texts come from resource
 * strings and replace the designer's texts.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;

using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Controls;

#endregion

namespace Devart.SytaTor.Shell.Options
{
	// OutputOptionPage
	[OptionPage(Id = "EnvOutput", Category = "Environment", Resource = typeof(CommonServicesSR), Name = "OptionsForm_Output", Order = 20)]
	[EnvironmentOptionPageCategory]
	public class OutputOptionPage : Devart.Shell.UI.Forms.Options.OptionPage
	{
		#region Constructors

		public OutputOptionPage()
		{
			InitializeComponent();
			// Must follow InitializeComponent, which creates the labels and check boxes this
			// method writes to.
			ProcessResources();
		}

		#endregion

		#region Protected Methods

		protected override void Dispose(bool disposing)
		{
			// Releases the designer container only when it exists and disposal is explicit, then
			// lets the base release the rest.
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		#endregion

		#region Public Properties

		public override string HelpKeyword
		{
			get { return CommonHelpKeywords.OptionsEnvironmentOutput; }
		}

		#endregion

		#region Public Methods

		public override void LoadToControls()
		{
			// Both edit sessions opened here stay open until ApplyChanges or DiscardChanges closes
			// them. The fields set here are what ApplyChanges writes to, so it must not run before
			// this method.
			optionGroup = ServiceManager.Options.StartEditGroup("Document");
			shellOptionGroup = ServiceManager.Options.StartEditGroup("Shell");

			chkShowEventTime.Checked = (bool)shellOptionGroup.GetValue("ShowEventTime");
			chkWriteToSqlLog.Checked = (bool)optionGroup.GetValue("WriteToSqlLog");
			// Logging counts as on for any level above Off, so a stored Warning (2) shows as
			// checked. ApplyChanges writes back only Verbose or Off, so that Warning becomes
			// Verbose (4) once applied.
			chkEnableLogging.Checked = (int)((System.Diagnostics.TraceLevel)shellOptionGroup.GetValue("TraceLevel")) > (int)System.Diagnostics.TraceLevel.Off;
			chkDeleteLogFile.Checked = (bool)shellOptionGroup.GetValue("DeleteAppLogFile");
		}

		public override void ApplyChanges()
		{
			shellOptionGroup.SetValue("ShowEventTime", chkShowEventTime.Checked);
			optionGroup.SetValue("WriteToSqlLog", chkWriteToSqlLog.Checked);
			shellOptionGroup.SetValue("TraceLevel",
				chkEnableLogging.Checked ? System.Diagnostics.TraceLevel.Verbose : System.Diagnostics.TraceLevel.Off);
			shellOptionGroup.SetValue("DeleteAppLogFile", chkDeleteLogFile.Checked);

			// Passing true commits the edited values; DiscardChanges passes false for the same two
			// groups.
			ServiceManager.Options.FinishEditGroup("Document", true);
			ServiceManager.Options.FinishEditGroup("Shell", true);
		}

		public override void DiscardChanges()
		{
			// The check boxes are not reset here; the next LoadToControls reopens both groups and
			// reloads them.
			base.DiscardChanges();

			ServiceManager.Options.FinishEditGroup("Document", false);
			ServiceManager.Options.FinishEditGroup("Shell", false);
		}

		#endregion

		#region Private Methods

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			lbSettings = new DevExpress.XtraEditors.LabelControl();
			chkShowEventTime = new DevExpress.XtraEditors.CheckEdit();
			lbSqlLog = new DevExpress.XtraEditors.LabelControl();
			chkWriteToSqlLog = new DevExpress.XtraEditors.CheckEdit();
			chkEnableLogging = new DevExpress.XtraEditors.CheckEdit();
			chkDeleteLogFile = new DevExpress.XtraEditors.CheckEdit();
			lbErrorTracing = new DevExpress.XtraEditors.LabelControl();
			layoutPanel = new System.Windows.Forms.TableLayoutPanel();
			((System.ComponentModel.ISupportInitialize)(chkShowEventTime.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(chkWriteToSqlLog.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(chkEnableLogging.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(chkDeleteLogFile.Properties)).BeginInit();
			layoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// lbSettings
			// 
			lbSettings.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
			lbSettings.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 204);
			lbSettings.Appearance.Options.UseFont = true;
			lbSettings.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			lbSettings.LineLocation = DevExpress.XtraEditors.LineLocation.Bottom;
			lbSettings.LineVisible = true;
			lbSettings.Location = new Point(0, 0);
			lbSettings.Margin = new Padding(0, 0, 0, 8);
			lbSettings.Name = "lbSettings";
			lbSettings.Size = new Size(518, 13);
			lbSettings.TabIndex = 0;
			lbSettings.Text = "Output";
			// 
			// chkShowEventTime
			// 
			chkShowEventTime.Location = new Point(8, 21);
			chkShowEventTime.Margin = new Padding(8, 0, 0, 0);
			chkShowEventTime.Name = "chkShowEventTime";
			chkShowEventTime.Properties.AutoWidth = true;
			chkShowEventTime.Properties.Caption = "Show &time for output events";
			chkShowEventTime.Size = new Size(159, 19);
			chkShowEventTime.TabIndex = 1;
			// 
			// lbSqlLog
			// 
			lbSqlLog.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
			lbSqlLog.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 204);
			lbSqlLog.Appearance.Options.UseFont = true;
			lbSqlLog.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			lbSqlLog.LineLocation = DevExpress.XtraEditors.LineLocation.Bottom;
			lbSqlLog.LineVisible = true;
			lbSqlLog.Location = new Point(0, 56);
			lbSqlLog.Margin = new Padding(0, 16, 0, 8);
			lbSqlLog.Name = "lbSqlLog";
			lbSqlLog.Size = new Size(518, 13);
			lbSqlLog.TabIndex = 2;
			lbSqlLog.Text = "SQL Log";
			// 
			// chkWriteToSqlLog
			// 
			chkWriteToSqlLog.Location = new Point(8, 77);
			chkWriteToSqlLog.Margin = new Padding(8, 0, 0, 0);
			chkWriteToSqlLog.Name = "chkWriteToSqlLog";
			chkWriteToSqlLog.Properties.AutoWidth = true;
			chkWriteToSqlLog.Properties.Caption = "Write queries sent by the program to the &SQL Log";
			chkWriteToSqlLog.Size = new Size(261, 19);
			chkWriteToSqlLog.TabIndex = 3;
			// 
			// chkEnableLogging
			// 
			chkEnableLogging.Location = new Point(8, 133);
			chkEnableLogging.Margin = new Padding(8, 0, 0, 8);
			chkEnableLogging.Name = "chkEnableLogging";
			chkEnableLogging.Properties.AutoWidth = true;
			chkEnableLogging.Properties.Caption = "&Log application errors";
			chkEnableLogging.Size = new Size(125, 19);
			chkEnableLogging.TabIndex = 5;
			// 
			// chkDeleteLogFile
			// 
			chkDeleteLogFile.Location = new Point(8, 160);
			chkDeleteLogFile.Margin = new Padding(8, 0, 0, 8);
			chkDeleteLogFile.Name = "chkDeleteLogFile";
			chkDeleteLogFile.Properties.AutoWidth = true;
			chkDeleteLogFile.Properties.Caption = "&Delete application log after closing";
			chkDeleteLogFile.Size = new Size(186, 19);
			chkDeleteLogFile.TabIndex = 6;
			// 
			// lbErrorTracing
			// 
			lbErrorTracing.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
			lbErrorTracing.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 204);
			lbErrorTracing.Appearance.Options.UseFont = true;
			lbErrorTracing.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			lbErrorTracing.LineLocation = DevExpress.XtraEditors.LineLocation.Bottom;
			lbErrorTracing.LineVisible = true;
			lbErrorTracing.Location = new Point(0, 112);
			lbErrorTracing.Margin = new Padding(0, 16, 0, 8);
			lbErrorTracing.Name = "lbErrorTracing";
			lbErrorTracing.Size = new Size(518, 13);
			lbErrorTracing.TabIndex = 4;
			lbErrorTracing.Text = "Event Tracing";
			// 
			// layoutPanel
			// 
			layoutPanel.ColumnCount = 1;
			layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			layoutPanel.Controls.Add(lbSettings, 0, 0);
			layoutPanel.Controls.Add(chkShowEventTime, 0, 1);
			layoutPanel.Controls.Add(lbSqlLog, 0, 2);
			layoutPanel.Controls.Add(chkWriteToSqlLog, 0, 3);
			layoutPanel.Controls.Add(lbErrorTracing, 0, 4);
			layoutPanel.Controls.Add(chkEnableLogging, 0, 5);
			layoutPanel.Controls.Add(chkDeleteLogFile, 0, 6);
			layoutPanel.Dock = DockStyle.Fill;
			layoutPanel.Location = new Point(0, 0);
			layoutPanel.Margin = new Padding(0);
			layoutPanel.Name = "layoutPanel";
			layoutPanel.Padding = new Padding(0, 0, 0, 8);
			layoutPanel.RowCount = 8;
			layoutPanel.RowStyles.Add(new RowStyle());
			layoutPanel.RowStyles.Add(new RowStyle());
			layoutPanel.RowStyles.Add(new RowStyle());
			layoutPanel.RowStyles.Add(new RowStyle());
			layoutPanel.RowStyles.Add(new RowStyle());
			layoutPanel.RowStyles.Add(new RowStyle());
			layoutPanel.RowStyles.Add(new RowStyle());
			layoutPanel.RowStyles.Add(new RowStyle());
			layoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			layoutPanel.Size = new Size(518, 265);
			layoutPanel.TabIndex = 0;
			// 
			// OutputOptionPage
			// 
			this.Controls.Add(layoutPanel);
			this.Name = "EnvOutputOptions";
			this.Size = new Size(518, 265);
			((System.ComponentModel.ISupportInitialize)(chkShowEventTime.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(chkWriteToSqlLog.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(chkEnableLogging.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(chkDeleteLogFile.Properties)).EndInit();
			layoutPanel.ResumeLayout(false);
			layoutPanel.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		private void ProcessResources()
		{
			this.lbSettings.Text = CommonServicesRes.EnvOutputOptions_lbSettings_Text;
			this.lbSqlLog.Text = CommonServicesRes.EnvOutputOptions_lbSqlLog_Text;
			this.lbErrorTracing.Text = CommonServicesRes.EnvOutputOptions_lbErrorTracing_Text;
			this.chkShowEventTime.Properties.Caption = CommonServicesRes.EnvOutputOptions_chkShowEventTime_Properties_Caption;
			this.chkWriteToSqlLog.Properties.Caption = CommonServicesRes.EnvOutputOptions_chkWriteToSqlLog_Properties_Caption;
			this.chkEnableLogging.Properties.Caption = CommonServicesRes.EnvOutputOptions_chkEnableLogging_Properties_Caption;
			this.chkDeleteLogFile.Properties.Caption = CommonServicesRes.EnvOutputOptions_chkDeleteLogFile_Properties_Caption;
		}

		#endregion

		#region private components

		private DevExpress.XtraEditors.LabelControl lbSettings;
		private DevExpress.XtraEditors.CheckEdit chkShowEventTime;
		private DevExpress.XtraEditors.LabelControl lbSqlLog;
		private DevExpress.XtraEditors.CheckEdit chkWriteToSqlLog;
		/// <summary>
		/// Set by LoadToControls; the "Document" group, of which this page touches only
		/// WriteToSqlLog.
		/// </summary>
		private IOptionGroup optionGroup;
		/// <summary>
		/// The "Shell" group, holding ShowEventTime, TraceLevel and DeleteAppLogFile for this page.
		/// </summary>
		private IOptionGroup shellOptionGroup;
		private DevExpress.XtraEditors.CheckEdit chkEnableLogging;
		private DevExpress.XtraEditors.CheckEdit chkDeleteLogFile;
		private DevExpress.XtraEditors.LabelControl lbErrorTracing;
		private System.Windows.Forms.TableLayoutPanel layoutPanel;
		private System.ComponentModel.IContainer components = null;

		#endregion
	}
}
