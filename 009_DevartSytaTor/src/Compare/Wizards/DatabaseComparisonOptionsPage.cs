/*
 * A base wizard page that hosts a schema options editor for a comparison. The constructor builds
 * the editor and lets the derived page fill ComparisonOptions through InitializeComparisonOptions.
 * Only if that produces a group does it load the group into the editor together with Comparison
 * and OptionsId. The editor's save-arguments button opens a save dialog and passes the chosen path
 * to SaveArgumentsFile.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Devart.SytaTor.Compare.Common;

using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Controls;
using Devart.Shell.Wizards;

namespace Devart.SytaTor.Compare.Wizards
{
	public abstract class DatabaseComparisonOptionsPage : WizardPage
	{
		#region Private fields

		private SchemaOptionsEditControl optionsEditControl;
		private IOptionGroup comparisonOptions;

		#endregion

		#region Constructor

		public DatabaseComparisonOptionsPage(IWizard wizard)
			: base(wizard)
		{
			Tracer.WriteInfoLine("OptionsPage: Create page.");

			InitializeComponent();

			InitializeComparisonOptions();

			// When ComparisonOptions is set, OptionsId is read here. A derived page that sets
			// options must therefore override OptionsId, or construction throws
			// NotImplementedException.
			if (this.ComparisonOptions != null)
			{
				this.optionsEditControl.LoadOptionsGroup(this.ComparisonOptions, Comparison, null);
				this.optionsEditControl.OptionsId = this.OptionsId;
				this.optionsEditControl.EnableDefaultButtons = true;
			}
		}

		#endregion

		#region Properties

		protected OptionsEditControl OptionsEditControl
		{
			get
			{
				return this.optionsEditControl;
			}
		}

		protected IOptionGroup ComparisonOptions
		{
			get
			{
				return this.comparisonOptions;
			}
			set
			{
				this.comparisonOptions = value;
			}
		}

		protected virtual string OptionsId
		{
			get
			{
				throw new NotImplementedException();
			}
		}

		protected abstract object Comparison
		{
			get;
		}

		protected abstract string ArgsFileName
		{
			get;
		}
		#endregion

		#region Private methods

		private void OnSaveAsOptionsClick(object sender, EventArgs e)
		{
			using (SaveFileDialog sfd = new SaveFileDialog())
			{
				sfd.AddExtension = true;
				sfd.FileName = this.ArgsFileName;
				sfd.CheckFileExists = false;
				sfd.CheckPathExists = true;
				sfd.OverwritePrompt = true;
				sfd.RestoreDirectory = true;
				sfd.Filter = CompareSR.CmdLineArgumentsFileFilter + "|" + GlossaryRes.AnyFileFilter;

				// Nothing is written unless the user confirms the dialog with OK.
				if (sfd.ShowDialog() == DialogResult.OK)
				{
					this.SaveArgumentsFile(sfd.FileName);
				}
			}
		}
		#endregion

		#region Methods

		private void InitializeComponent()
		{
			this.optionsEditControl = new SchemaOptionsEditControl(true);
			this.SuspendLayout();
			// 
			// optionsEditControl
			// 
			this.optionsEditControl.Name = "optionsEditControl";
			this.optionsEditControl.Location = new Point(0, 0);
			this.optionsEditControl.Size = new Size(400, 400);
			this.optionsEditControl.ShowDefaultButtons = true;
			this.optionsEditControl.TabIndex = 0;
			optionsEditControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.optionsEditControl.SaveArgumentsClick += OnSaveAsOptionsClick;
			// 
			// DatabaseComparisonOptionsPage
			// 
			this.AutoScaleDimensions = new SizeF(6, 13);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.optionsEditControl);
			this.Size = new Size(400, 400);
			this.Name = "DatabaseComparisonOptionsPage";
			this.ResumeLayout(false);
		}
		/// <summary>
		/// Called from the base constructor, so overrides run before the derived constructor body
		/// and must set ComparisonOptions without relying on anything that body sets.
		/// </summary>
		protected abstract void InitializeComparisonOptions();
		protected abstract void SaveArgumentsFile(string fileName);
		#endregion
	}
}
