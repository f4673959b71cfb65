/*
 * Hosts an ExecutionWarningsOptionView that fills the page and passes it the provider id. The
 * parameterless LoadToControls starts an edit session on the "ExecutionWarningsOptions" group
 * through the shell option service. ApplyChanges or DiscardChanges then ends that session,
 * committing or dropping the edits. The overload that takes a group, and ResetPageToDefault, load
 * the view from the group they are given.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Devart.SytaTor.ExecutionListener.Interfaces;
using Devart.Shell.Controls;

namespace Devart.SytaTor.ExecutionListener.ExecutionWarnings
{
	/// <summary>
	/// <see cref="BaseOptionsControl"/> descendant intended to use as options page in 'SytaTor' >> 'Options' form.
	/// </summary>
	public class ExecutionWarningsOptionPage : BaseOptionsControl
	{
		/// <summary>
		/// Holds the group returned by StartEditGroup; only the parameterless LoadToControls
		/// assigns it.
		/// </summary>
		private IExecutionWarningsOptions options;
		private readonly Guid providerId;

		private IContainer components;
		private ExecutionWarningsOptionView warningsView;

		private ExecutionWarningsOptionPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Chains to the private constructor, so the view exists before the provider id is stored.
		/// </summary>
		public ExecutionWarningsOptionPage(Guid providerId)
			: this()
		{
			this.providerId = providerId;
		}

		#region Overrides

		public override bool CanResetPageDefaults
		{
			get { return true; }
		}

		public override bool CustomResetPageDefault
		{
			get { return true; }
		}

		/// <summary>
		/// Must stay equal to the literal that LoadToControls, ApplyChanges and DiscardChanges pass
		/// to the option service.
		/// </summary>
		public override string OptionGroupId
		{
			get { return "ExecutionWarningsOptions"; }
		}

		protected string CategoryColumnCaption
		{
			get { return this.warningsView.CategoryColumnCaption; }
			set { this.warningsView.CategoryColumnCaption = value; }
		}

		protected string CategoryColumnDescription
		{
			get { return this.warningsView.CategoryColumnDescription; }
			set { this.warningsView.CategoryColumnDescription = value; }
		}

		public override void LoadToControls(Devart.Shell.IOptionGroup optionGroup)
		{
			base.LoadToControls(optionGroup);
			// The cast throws if the group does not implement IExecutionWarningsOptions.
			this.warningsView.LoadOptions((IExecutionWarningsOptions) optionGroup, this.providerId);
		}

		public override void LoadToControls()
		{
			base.LoadToControls();
			// Opens an edit session that ApplyChanges or DiscardChanges must close under the same
			// group id.
			this.options = (IExecutionWarningsOptions) Devart.Shell.ServiceManager.Options.StartEditGroup("ExecutionWarningsOptions");
			this.warningsView.LoadOptions(this.options, this.providerId);
		}

		public override void ApplyChanges()
		{
			base.ApplyChanges();
			// Passing true keeps the edits made since StartEditGroup.
			Devart.Shell.ServiceManager.Options.FinishEditGroup("ExecutionWarningsOptions", true);
		}

		public override void DiscardChanges()
		{
			base.DiscardChanges();
			Devart.Shell.ServiceManager.Options.FinishEditGroup("ExecutionWarningsOptions", false);
		}

		public override void ResetPageToDefault(Devart.Shell.IOptionGroup optionGroup)
		{
			// Defaults are written first, so the reload below shows the reset values.
			optionGroup.SetDefaults();
			base.ResetPageToDefault(optionGroup);
			this.warningsView.LoadOptions((IExecutionWarningsOptions) optionGroup, this.providerId);
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null) this.components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows designer code

		private void InitializeComponent()
		{
			this.warningsView = new ExecutionWarningsOptionView();
			this.SuspendLayout();
			//
			// warningsView
			// 
			this.warningsView.CategoryColumnCaption = "Category";
			this.warningsView.Dock = DockStyle.Fill;
			this.warningsView.Location = new System.Drawing.Point(0, 0);
			this.warningsView.Name = "warningsView";
			this.warningsView.Size = new System.Drawing.Size(400, 300);
			this.warningsView.TabIndex = 4;
			// 
			// ExecutionWarningsOptionPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.warningsView);
			this.Name = nameof(ExecutionWarningsOptionPage);
			this.Size = new System.Drawing.Size(400, 300);
			this.ResumeLayout(false);
		}

		#endregion

	}
}
