/*
 * Declares four tool window descriptors and a button that shows two lines of text. Each descriptor
 * passes its window id, caption and image index to ToolWindowInfo and builds a new control each
 * time CreateToolWindowControl is called; some also override the feature, close behaviour or
 * width. CommandLinkButton keeps a caption and a description and rebuilds its base Text from both
 * whenever either one changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Devart.SytaTor;
using Devart.Windows.Forms.XtraEditors;
using Devart.Shell.Core.Interfaces.Services.Window;
using Devart.Shell.Studio.Services.PropertyBrowser;
using Devart.Shell.Drawing;
using Devart.Shell.UI;
using Devart.Shell;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ViewInfo;

namespace ErrorList
{
	internal class ErrorListToolWindowInfo : ToolWindowInfo
	{
		public ErrorListToolWindowInfo() : base(ToolWindows.ErrorList, ShellSR.ErrorListCaption,
			new ImageDescriptor(25))
		{
		}

		public override IToolWindowControl CreateToolWindowControl()
		{
			return new ErrorListControl();
		}
	}
	internal class OutputToolWindowInfo : ToolWindowInfo
	{
		public OutputToolWindowInfo()
			: base(ToolWindows.Output, ShellSR.OutputCaption,
				new ImageDescriptor(24))
		{
		}
		public override IToolWindowControl CreateToolWindowControl()
		{
			return new OutputControl();
		}
	}

	internal class PropertyBrowserToolWindowInfo : ToolWindowInfo
	{
		public PropertyBrowserToolWindowInfo()
			: base(ShellToolWindows.PropertyBrowser, ShellSR.PropertyBrowserCaption,
				new ImageDescriptor(19))
		{
		}

		/// <summary>
		/// Ties this window to the DatabaseExplorer key, the same feature key that gates the
		/// ShowProperties entry in the View menu during UI setup.
		/// </summary>
		public override string Feature
		{
			get
			{
				return "DatabaseExplorer";
			}
		}


		public override IToolWindowControl CreateToolWindowControl()
		{
			return new PropertyBrowserWindow();
		}
	}
	internal class FindReplaceToolWindowInfo : ToolWindowInfo
	{
		public FindReplaceToolWindowInfo()
			: base(ShellToolWindows.FindReplace, ShellSR.FindReplaceCaption,
			new ImageDescriptor(11))
		{
		}
		/// <summary>
		/// Returns Hide, where the Start Page descriptor returns ShowWarningAlways.
		/// </summary>
		public override HideOnCloseMode HideOnApplicationClose
		{
			get
			{
				return HideOnCloseMode.Hide;
			}
		}

		/// <summary>
		/// As wide as its boxes and buttons need, not as a docked tool window.
		/// </summary>
		public override int? Width
		{
			get
			{
				return 420;
			}
		}

		public override IToolWindowControl CreateToolWindowControl()
		{
			return new FindReplaceControl();
		}
	}
	internal class CommandLinkButton : Devart.Windows.Forms.XtraEditors.DSimpleButton
	{
		public CommandLinkButton()
		{
			this.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.PaintStyle = DevExpress.XtraEditors.Controls.PaintStyles.Light;
			this.Margin = new System.Windows.Forms.Padding(12);
		}

		/// <summary>
		/// The hint is only stored and read back; unlike the caption and the description, it never
		/// reaches Text.
		/// </summary>
		private string caption;

		private string description;
		private string hint;
		/// <summary>
		/// This is the unscaled size; CalcBestSize scales it through ScaleDPI instead of returning
		/// it as it is.
		/// </summary>
		private static readonly System.Drawing.Size BestSize;
		static CommandLinkButton()
		{
			BestSize = new System.Drawing.Size(380, 60);
		}
		public string GetCaption() { return this.caption; }
		public void SetCaption(string value)
		{
			// Returning early on an equal string skips a needless Text rebuild; string equality
			// compares content, so setting null over null also returns here.
			if (this.caption == value) return;
			this.caption = value;
			this.UpdateText();
		}
		public string Description
		{
			set
			{
				// This parses as (description == value) == true, so it acts as the same equality
				// check that SetCaption makes.
				if (this.description == value == true) return;
				this.description = value;
				this.UpdateText();
			}

			get
			{
				return this.description;
			}
 }

		public string GetHint() { return this.hint; }
		public void SetHint(string value) { this.hint = value; }

		public override string Text
		{
			set
			{
				// Text is derived from the caption and the description, so any direct set throws;
				// UpdateText writes through base.Text to get past this override.
				throw new InvalidOperationException("Please use the 'Caption' and 'Description' properties for the 'CommandLink' texts.");
			}
			get
			{
				return base.Text;
			}
		}
		public override System.Drawing.Size CalcBestSize()
		{
			return this.ScaleDPI.ScaleSize(CommandLinkButton.BestSize);
		}
		protected override DevExpress.XtraEditors.ViewInfo.BaseStyleControlViewInfo CreateViewInfo()
		{
			return new CommandLinkViewInfo(this);
		}
		private void UpdateText()
		{
			// Concatenation turns a null part into an empty string; for example, caption "Open"
			// with a null description gives "Open\r\n".
			base.Text = this.GetCaption() + "\r\n" + this.Description;
		}
	}
}
